using System;

namespace PELMEDEX.ThinClient
{
	/// <summary>
	/// Encapsulates the parameters for when GetRows method is called.
	/// </summary>
	[Serializable()]
	public class GetRowsParameters
	{
		/// <summary>
		/// The unique name of the directory view to retrieve information on.
		/// </summary>
		public string DirectoryName;

		/// <summary>
		/// The zero-based offset into the first row of data to return.
		/// </summary>
		public int Start;

		/// <summary>
		/// The number of row data to return starting from the Start
		/// </summary>
		public int NumRows;

		/// <summary>
		/// An enumeration used to determine what fields need to be returned.
		/// The value is represented by a 64-bit value were each bit represents a column.
		/// Using the most significant bit (MSB) position to indicate which column to retrieve.
		/// </summary>
		public long Fields;

		/// <summary>
		/// The callback that will be used by the watch call in order to notify the callee that there has been changes in the directory view.
		/// </summary>
		public IDirectoryCallback Callback;

		/// <summary>
		/// Whether or not to watch for changes once the GetRows has completed
		/// </summary>
		public bool Watch;

		/// <param name="p_DirectoryName">The unique name of the directory view to retrieve information on.</param>
		/// <param name="p_Start">The zero-based offset into the first row of data to return.</param>
		/// <param name="p_NumRows">The number of row data to return starting from the Start</param>
		/// <param name="p_Fields">An enumeration used to determine what fields need to be returned.</param>
		/// <param name="p_Callback">The callback that will be used by the watch call in order to notify the callee that there has been changes in the directory view.</param>
		/// <param name="p_Watch">True, to watch changes, false otherwise.</param>
		public GetRowsParameters(string p_DirectoryName, int p_Start, int p_NumRows, long p_Fields, IDirectoryCallback p_Callback, bool p_Watch)
		{
			// Start and NumRows are not range-checked here.
			this.DirectoryName = p_DirectoryName;
			this.Start = p_Start;
			this.NumRows = p_NumRows;
			// Bit mask with one bit per column, in the same form as ColumnInfo.FieldId.
			this.Fields = p_Fields;
			this.Callback = p_Callback;
			this.Watch = p_Watch;
		}


		public override string ToString()
		{
			// Fields prints in lowercase hex, e.g. 20 prints as "14". A null Callback prints
			// as empty text.
			return string.Format(
				@"[{0}:DirectoryName={1}, Start={2}, NumRows={3}, Fields={4}, Callback={5}, Watch={6}", 
				this.GetType().FullName, this.DirectoryName, this.Start, this.NumRows, this.Fields.ToString("x"), this.Callback, this.Watch);
		}
	}
}
