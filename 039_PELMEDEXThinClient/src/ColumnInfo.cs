using System;

namespace PELMEDEX.ThinClient
{
	/// <summary>
	/// Contains information for a directory column.
	/// </summary>
	[Serializable()]
	public class ColumnInfo
	{
		/// <summary>
		/// The bit value identifying the column.
		/// </summary>
		public long FieldId;

		/// <summary>
		/// Underlying name of the column, taken from the most significant bit of the field id.
		/// </summary>
		public string Name;

		/// <summary>
		/// User visible name of the column.
		/// </summary>
		public string DisplayName;

		/// <summary>
		/// Specifies if the column can be filtered on.
		/// </summary>
		public bool CanFilterOnThisColumn;

		/// <summary>
		/// Specifies if regular expressions are supported when filtering.
		/// </summary>
		public bool RegExpSupported;

		/// <summary>
		/// Specifies if case sensitive filtering is supported.
		/// </summary>
		public bool CaseSensitiveSupported;

		/// <summary>
		/// Specifies if case insensitive filtering is supported.
		/// </summary>
		public bool CaseInsensitiveSupported;

		/// <summary>
		/// Inits a column for the given field id.
		/// </summary>
		/// <param name="p_FieldId">The bit value identifying the column.</param>
		public ColumnInfo(long p_FieldId)
		{
			this.FieldId = p_FieldId;
			// Name is derived only here. Assigning FieldId later leaves Name unchanged.
			this.Name = ColumnName(p_FieldId);
		}

		/// <summary>
		/// Gets the column name for the given field id.
		/// </summary>
		/// <param name="p_FieldId">The bit value identifying the column.</param>
		/// <returns>The position of the most significant bit as a string.</returns>
		public static string ColumnName(long p_FieldId)
		{
			// The name is whatever BitHelper.GetMSB returns, converted to text. Field ids with the
			// same result share a name.
			return Convert.ToString(BitHelper.GetMSB(p_FieldId));
		}

		/// <summary>
		/// Trace text listing every field in declaration order.
		/// </summary>
		public string TraceString()
		{
			return String.Format(
@"[ColumnInfo: FieldId={0}, Name={1}, DisplayName={2}, CanFilterOnThisColumn={3}, RegExpSupported={4}, CaseSensitiveSupported={5}, CaseInsensitiveSupported={6}]",
				this.FieldId, this.Name, this.DisplayName, this.CanFilterOnThisColumn, this.RegExpSupported, this.CaseSensitiveSupported, this.CaseInsensitiveSupported);
		}
	}
}
