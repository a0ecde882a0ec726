namespace PELMEDEX.ThinClient
{
	using System;
	using System.Resources;
	using System.Security;
	using System.Security.Permissions;

	/// <summary>
	/// Interval statistics of a workgroup.
	/// </summary>
	public class WorkgroupIntervalStats
	{

		/// <summary>
		/// Averages are doubles while the longest times and counts are ints. Every value starts at
		/// zero and stays there until the caller sets it.
		/// </summary>
		private double _averageTalkTime = 0;
		/// <summary>
		///  Gets or sets the AvgTalkTime
		/// </summary>
		public double AverageTalkTime
		{
			get
			{
				return this._averageTalkTime;
			}
			set
			{
				this._averageTalkTime = value;
			}

		}

		private double _averageWaitTime = 0;
		/// <summary>
		///  Gets or sets the AvgWaitTime
		/// </summary>
		public double AverageWaitTime
		{
			get
			{
				return this._averageWaitTime;
			}
			set
			{
				this._averageWaitTime = value;
			}

		}
		private int _longestTalkTime = 0;
		/// <summary>
		///  Gets or sets the LongestTalkTime
		/// </summary>
		public int LongestTalkTime
		{
			get
			{
				return this._longestTalkTime;
			}
			set
			{
				this._longestTalkTime = value;
			}

		}

		private int _longestWaitTime = 0;
		/// <summary>
		///  Gets or sets the LongestWaitTime
		/// </summary>
		public int LongestWaitTime
		{
			get
			{
				return this._longestWaitTime;
			}
			set
			{
				this._longestWaitTime = value;
			}

		}
		
		/// <summary>
		/// The interaction counts are independent. Nothing here keeps answered or completed within
		/// received.
		/// </summary>
		private int _interactionsReceived = 0;
		/// <summary>
		///  Gets or sets the InteractionReceived
		/// </summary>
		public int InteractionsReceived
		{
			get
			{
				return this._interactionsReceived;
			}
			set
			{
				this._interactionsReceived = value;
			}

		}

		private int _interactionsAnswered = 0;
		/// <summary>
		///  Gets or sets the InteractionAnswered
		/// </summary>
		public int InteractionsAnswered
		{
			get
			{
				return this._interactionsAnswered;
			}
			set
			{
				this._interactionsAnswered = value;
			}

		}

		private int _interactionsCompleted = 0;
		/// <summary>
		///  Gets or sets the InteractionCompleted
		/// </summary>
		public int InteractionsCompleted
		{
			get
			{
				return this._interactionsCompleted;
			}
			set
			{
				this._interactionsCompleted = value;
			}

		}

		private int _nonACDInteractions = 0;
		/// <summary>
		///  Gets or sets the NonAcdInteractions
		/// </summary>
		public int NonACDInteractions
		{
			get
			{
				return this._nonACDInteractions;
			}
			set
			{
				this._nonACDInteractions = value;
			}

		}

		/// <summary>
		/// Writes one line of name=value pairs in declaration order for tracing. The names are
		/// literal text, so renaming a property does not change this output.
		/// </summary>
		public override string ToString()
		{
			return String.Format(
				"AverageTalkTime={0} AverageWaitTime={1} LongestTalkTime={2} LongestWaitTime={3} InteractionsReceived={4} InteractionsAnswered={5} InteractionsCompleted={6} NonACDInteractions={7}",
				this.AverageTalkTime, this.AverageWaitTime, this.LongestTalkTime, this.LongestWaitTime, this.InteractionsReceived, this.InteractionsAnswered, this.InteractionsCompleted, this.NonACDInteractions);
		}
	}
}
