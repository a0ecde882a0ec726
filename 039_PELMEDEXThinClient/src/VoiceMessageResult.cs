namespace PELMEDEX.ThinClient
{
	/// <summary>
	/// Summary description for VoiceMessageResult.
	/// </summary>
	public class VoiceMessageResult
	{
	    /// <summary>
	    /// The unchecked cast keeps the bit pattern, so the constant is a negative int.
	    /// </summary>
	    public const int RESULT_ABORT             = unchecked((int)0x80004004); // E_ABORT

		public string MessageID;
		public string AttachmentID;
		public int    ResultCode;
		public string ResultText;
	}
}
