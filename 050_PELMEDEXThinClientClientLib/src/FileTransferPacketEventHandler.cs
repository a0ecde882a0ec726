namespace PELMEDEX.ThinClient.ClientLib
{
	/// <summary>
	/// A delegate for handling New File Transfer Packet events.
	/// </summary>
	internal delegate void NewPacketEvent(int FileTransferPacketType);
}
