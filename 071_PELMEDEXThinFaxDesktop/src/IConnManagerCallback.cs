namespace PELMEDEX.ThinFax.Desktop
{
	/// <summary>
	/// Connection events of ConnManager: a new session logged on, the session came back up or went down, or it was ended.
	/// </summary>
	public interface IConnManagerCallback
	{
		void NewConn();
		void ConnUp();
		void ConnDown();
		void ConnKilled();
	}
}
