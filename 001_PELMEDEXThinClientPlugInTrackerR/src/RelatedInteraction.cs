/*
 * A serializable record for one related interaction. It holds the interaction's id and account
 * code, a nullable survey score with its minimum and maximum bounds, the duration and type codes,
 * three has-recording/has-notes/has-survey flags, the start time, and an external and an internal
 * participant. The read-only External* properties read straight through to the external
 * participant. ToString renders every field as a multi-line text dump.
 */
using System;
using System.Text;

namespace PELMEDEX.ThinClient.PlugIn.Tracker.RelatedInteractions
{
	[Serializable]
	public class RelatedInteraction
	{
		#region Private Members

		private string _InteractionId;
		private string _AccountCode;
		private Nullable<long> _SurveyScore;
		private long _SurveyScoreMin;
		private long _SurveyScoreMax;
		private long _Duration;
		private long _InteractionType;
		private bool _HasRecording;
		private bool _HasNotes;
		private bool _HasSurvey;
		/// <summary>
		/// Both participants start as fresh instances, so the External* getters work on a newly
		/// built object. If ExternalParty is later set to null, those getters throw
		/// NullReferenceException.
		/// </summary>
		private RelatedInteractionParticipant _ExternalParty = new RelatedInteractionParticipant();
		private RelatedInteractionParticipant _InternalParty = new RelatedInteractionParticipant();
		private DateTime _StartDateTime;
		
		#endregion

		#region Public Methods

		public RelatedInteraction()
		{
			
		}

		public RelatedInteractionParticipant ExternalParty
		{
			get
			{
				return _ExternalParty;
			}
			set
			{
				_ExternalParty = value;
			}
		}

		public RelatedInteractionParticipant InternalParty
		{
			get
			{
				return _InternalParty;
			}
			set
			{
				_InternalParty = value;
			}
		}

		public string InteractionId
		{
			get
			{
				return _InteractionId;
			}
			set
			{
				_InteractionId = value;
			}
		}

		/// <summary>
		/// Null means no score was recorded. ToString checks HasValue and prints NULL instead of
		/// the value and bounds.
		/// </summary>
		public Nullable<long> SurveyScore
		{
			get
			{
				return _SurveyScore;
			}
			set
			{
				_SurveyScore = value;
			}
		}

		public long SurveyScoreMin
		{
			get
			{
				return _SurveyScoreMin;
			}
			set
			{
				_SurveyScoreMin = value;
			}
		}

		public long SurveyScoreMax
		{
			get
			{
				return _SurveyScoreMax;
			}
			set
			{
				_SurveyScoreMax = value;
			}
		}

		public long Duration
		{
			get
			{
				return _Duration;
			}
			set
			{
				_Duration = value;
			}
		}

		public long InteractionType
		{
			get
			{
				return _InteractionType;
			}
			set
			{
				_InteractionType = value;
			}
		}

		public bool HasRecording
		{
			get
			{
				return _HasRecording;
			}
			set
			{
				_HasRecording = value;
			}
		}

		public bool HasNotes
		{
			get
			{
				return _HasNotes;
			}
			set
			{
				_HasNotes = value;
			}
		}

		public bool HasSurvey
		{
			get
			{
				return _HasSurvey;
			}
			set
			{
				_HasSurvey = value;
			}
		}

		public string AccountCode
		{
			get
			{
				return _AccountCode;
			}
			set
			{
				_AccountCode = value;
			}
		}

		public DateTime StartDateTime
		{
			get
			{
				return _StartDateTime;
			}
			set
			{
				_StartDateTime = value;
			}
		}

		/// <summary>
		/// Read-only pass-through to the external participant. It returns whatever that object
		/// currently holds, so replacing ExternalParty changes what this and the other External*
		/// properties report.
		/// </summary>
		public string ExternalOrganizationName
		{
			get
			{
				return _ExternalParty.OrganizationName;
			}
		}

		public string ExternalOrganizationId
		{
			get
			{
				return _ExternalParty.OrganizationId;
			}
		}

		public string ExternalLocationName
		{
			get
			{
				return _ExternalParty.LocationName;
			}
		}

		public string ExternalLocationId
		{
			get
			{
				return _ExternalParty.LocationId;
			}
		}

		public string ExternalWrapupCode
		{
			get
			{
				return _ExternalParty.WrapupCode;
			}
		}
		
		#endregion

		/// <summary>
		/// Each field goes on its own line, separated by Environment.NewLine. The two party headers
		/// use a bare "\n" before the participant's own ToString text, so their line endings can
		/// differ from the rest.
		/// </summary>
		public override string ToString()
		{
			StringBuilder s = new StringBuilder();
			s.Append(string.Format("External Party: \n{0}", _ExternalParty));
			s.Append(Environment.NewLine);
			s.Append(string.Format("Internal Party: \n{0}", _InternalParty));
			s.Append(Environment.NewLine);
			s.Append(string.Format("InteractionId: {0}", _InteractionId));
			s.Append(Environment.NewLine);
			s.Append(string.Format("Account Code: {0}", _AccountCode));
			s.Append(Environment.NewLine);
			// The bounds are printed only alongside a value, in Max-then-Min order. For score 4
			// with max 5 and min 1 this appends "Survey Score: 4  (Max=5, Min=1)".
			if (_SurveyScore.HasValue)
			{
				s.Append(string.Format("Survey Score: {0}  (Max={1}, Min={2})", _SurveyScore.Value, _SurveyScoreMax, _SurveyScoreMin));
			}
			else
			{
				s.Append("Survey Score: NULL");
			}
			s.Append(Environment.NewLine);
			s.Append(string.Format("Start DateTime: {0}", _StartDateTime));
			s.Append(Environment.NewLine);
			s.Append(string.Format("Duration: {0}", _Duration));
			s.Append(Environment.NewLine);
			s.Append(string.Format("Interaction Type: {0}", _InteractionType));
			s.Append(Environment.NewLine);
			s.Append(string.Format("Has Recording: {0}", _HasRecording));
			s.Append(Environment.NewLine);
			s.Append(string.Format("Has Notes: {0}", _HasNotes));
			s.Append(Environment.NewLine);
			s.Append(string.Format("Has Survey: {0}", _HasSurvey));
			s.Append(Environment.NewLine);
			return s.ToString();
		}
	}
}
