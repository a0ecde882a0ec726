using System;

namespace PELMEDEX.ThinClient
{
	/// <summary>
	/// Summary description for DirectorySchema.
	/// </summary>
	[Serializable()]
	public class DirectorySchema
	{
		/// <summary>
		/// The name of the xml definition file.
		/// </summary>
		public string Name;

		/// <summary>
		/// Starts empty so TraceString can loop without a null check. Each element must be non-null
		/// for tracing.
		/// </summary>
		public ColumnInfo[] Columns = new ColumnInfo[0];

		public string TraceString()
		{
			string[] tracevalues = new string[Columns.Length];
			for (int i=0; i < this.Columns.Length; ++i)
			{
				tracevalues[i] = this.Columns[i].TraceString();
			}
			return String.Format(
@"[{0}:Name={1}, Columns=({2})]",
				this.GetType().FullName, this.Name, String.Join(",", tracevalues));
		}
	}
}
