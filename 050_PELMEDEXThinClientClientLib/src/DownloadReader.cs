/*
 * Downloads data from the server in blocks over the session that the site supplies.
 * InitiateRequest must be called first: it sends the component name and block size, then stores
 * two numbers from the reply. DownloadData sends those two numbers back with each request and
 * returns one block of bytes.
 */
using System;
using PELMEDEX.ThinBridge;
using PELMEDEX.IceLib.Connection;


namespace PELMEDEX.ThinClient.ClientLib
{
	/// <summary>
	/// This performs the downloading process with the Server.
	/// </summary>
	internal class DownloadReader
	{
		public DownloadReader(ISessionSite site)
		{
			m_Site = site;
		}

		public void InitiateRequest(string component)
		{

			Message query = (m_Site.GetSession() as PELMEDEX.IceLib.Connection.Session).CreateMessage( 170 );

			query.Payload.Writer.Write(component);
			query.Payload.Writer.Write(BlockSize);

			IAsyncResult result
				= (m_Site.GetSession() as PELMEDEX.IceLib.Connection.Session).BeginSendMessage(query, null, null);
				
			Message response = (m_Site.GetSession() as PELMEDEX.IceLib.Connection.Session).EndSendMessage( result );

			// The two numbers are read only when the site's error check passes; otherwise the
			// site's last error text is thrown as an exception.
			if(m_Site.CheckLastError(response.Payload.Reader))
			{
				this.ContinueEvent = response.Payload.Reader.ReadUInt32();
				this.ReadyEvent = response.Payload.Reader.ReadUInt32();
			}else
			{
				throw new Exception(m_Site.LastErrorText);
			}
		}
		
		public byte[] BytesAtOffset(MessagePayload payload, uint size, long offset)
		{
			byte[] body = payload.GetBytes();

			// Written as a subtraction so the sum cannot overflow. For example, with a 100-byte
			// body and offset 96, a size of 8 is rejected because 8 > 100 - 96.
			if (offset < 0 || offset > body.Length || size > body.Length - offset)
			{
				throw new ArgumentOutOfRangeException("size");
			}

			byte[] chunk = new byte[size];

			for (int i=0; i<size; i++)
			{
				chunk[i] = body[i + offset];
			}

			return chunk;
		}
		
		public byte[] DownloadData()
		{

			Message query = (m_Site.GetSession() as PELMEDEX.IceLib.Connection.Session).CreateMessage( 154 );

			query.Payload.Writer.Write(ContinueEvent);
			query.Payload.Writer.Write(ReadyEvent);

			IAsyncResult result
				= (m_Site.GetSession() as PELMEDEX.IceLib.Connection.Session).BeginSendMessage(query, null, null);
				
			Message response = (m_Site.GetSession() as PELMEDEX.IceLib.Connection.Session).EndSendMessage( result );

			if(m_Site.CheckLastError(response.Payload.Reader))
			{
				uint blockSize = response.Payload.Reader.ReadUInt32();

				if (blockSize > 0)
				{
					// The block bytes follow the size field, so the reader's current stream
					// position is the offset where the chunk starts.
					long pos = response.Payload.Reader.BaseStream.Position;

					return BytesAtOffset(response.Payload, blockSize, pos);
				}

			}

			// Reached when the error check fails or the reported size is zero, so callers cannot
			// tell those cases apart.
			return new byte[0];
		}
				
		private ISessionSite m_Site;
		private uint ContinueEvent;
		private uint ReadyEvent;
		public const int BlockSize = 50000; // not too big to exceed Server's buffer.
	}
}
