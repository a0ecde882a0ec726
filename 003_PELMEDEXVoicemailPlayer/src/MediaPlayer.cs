namespace PELMEDEX.Voicemail.Player
{
	/// <summary>
	/// Describes a media player based on its classId in the registry and description,
	/// which may be the description provided by the fileVersionInfo class from the 
	/// executable in the classId's shell open command registry key.      
	/// </summary>
	public class MediaPlayer
	{
		public MediaPlayer()
		{}

		public MediaPlayer(string description, string classId)
		{
			_description = description;
			_classId = classId;
		}

		/// <summary>
		/// Read/write.
		/// </summary>
		public string Description{ get{ 	return _description;	} set{ _description = value;		} }
		/// <summary>
		/// Read/write.
		/// </summary>
		public string ClassId{ get{ 	return _classId;	} set{ _classId = value;	} }

		public override string ToString()
		{ return _description;	}

        /// <summary>
        /// Constant hash, because the OR-based Equals can match on either field, so equal
        /// objects must always hash the same.
        /// </summary>
        public override int GetHashCode()
        {
            return 0;
        }

        public override bool Equals(object obj)
        {
            MediaPlayer mp = obj as MediaPlayer;
            if (mp == null)
                return false;
            // Equal when either the class id or the description matches, ignoring case. Two
            // players with the same description but different class ids therefore compare equal.
            return string.Compare(_classId, mp._classId, true) == 0
                || string.Compare(_description, mp._description, true) == 0;
        }


		private string _description;
		private string _classId;
	}
}
