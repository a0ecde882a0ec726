namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
	/// <summary>
	/// The exception type enum for RTA table column
	/// </summary>
	public enum eRTAExceptionType
	{
		/// <summary>
		/// Unknown and None are separate values; zero means not yet known, not that no exception
		/// happened.
		/// </summary>
		Unknown = 0,
		None = 1,
		Early = 2,
		Late = 3,
		Unscheduled = 4,
		Logged_Out = 5,
		Skipped = 6,
	}

	/// <summary>
	/// Excused values for RT Adherence grid
	/// </summary>
	public enum eRTAExcused
	{
		Unexcused = 0,
		Excused = 1,
		Partially_Excused = 2,
	}

	/// <summary>
	/// Reviewed values for RT Adherence grid
	/// </summary>
	public enum eRTAReviewed
	{
		Not_Reviewed = 0,
		Reviewed = 1,
	}
}
