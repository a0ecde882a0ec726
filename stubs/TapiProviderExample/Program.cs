// Example (plays the native TAPI service provider, the host of 025's TAPI bridge): it finds the plug-in's port in the
// Running Object Table ("!PELMEDEX TAPI SP.1:<port>:<session>", ole32 stand-in of stubs/native), or takes it as given.
// It sends the provider's UTF-16 "cmd^arg" messages with their 4-byte length over the local socket, prints the
// replies and the call states the plug-in pushes back, and hangs up after the given seconds.
// Usage: TapiProviderExample [PORT] NUMBER [SECONDS]
using System;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Text;
using System.Threading;

[ComImport, Guid("00000010-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
interface IRot { void Register(); void Revoke(); void IsRunning(); void GetObject(); void NoteChangeTime(); void GetTimeOfLastChange(); void EnumRunning(out IEnumMon e); }

[ComImport, Guid("00000102-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
interface IEnumMon { [PreserveSig] int Next(int count, out IMoniker moniker, IntPtr fetched); }

static class Program
{
	[DllImport("ole32.dll")]
	static extern int GetRunningObjectTable(uint reserved, out IRot rot);

	/// <summary>The port of the client's TAPI bridge in this session, as the plug-in registered it in the ROT; 0 if none.</summary>
	static int FindPort()
	{
		IRot rot;
		IEnumMon e;
		IMoniker m;
		GetRunningObjectTable(0, out rot);
		rot.EnumRunning(out e);
		while (e.Next(1, out m, IntPtr.Zero) == 0)
		{
			string name;
			m.GetDisplayName(null, null, out name);
			string[] parts = name.Split(':');
			if (parts.Length == 3 && parts[0].EndsWith("PELMEDEX TAPI SP.1") && int.Parse(parts[2]) == System.Diagnostics.Process.GetCurrentProcess().SessionId)
				return int.Parse(parts[1]);
		}
		return 0;
	}

	static void Send(NetworkStream s, string message)
	{
		byte[] body = Encoding.Unicode.GetBytes(message);
		s.Write(BitConverter.GetBytes(body.Length), 0, 4);
		s.Write(body, 0, body.Length);
	}

	static string Receive(NetworkStream s)
	{
		byte[] head = ReadAll(s, 4);
		return head == null ? null : Encoding.Unicode.GetString(ReadAll(s, BitConverter.ToInt32(head, 0)));
	}

	static byte[] ReadAll(NetworkStream s, int n)
	{
		byte[] b = new byte[n];
		for (int got = 0; got < n; )
		{
			int r = s.Read(b, got, n - got);
			if (r <= 0) return null;
			got += r;
		}
		return b;
	}

	static int Main(string[] args)
	{
		int port;
		if (args.Length < 2 || !int.TryParse(args[0], out port))
		{
			port = FindPort();
			string[] rest = new string[args.Length + 1];
			args.CopyTo(rest, 1);
			args = rest;
			Console.WriteLine("TAPI bridge of the client in the ROT: port {0}", port);
		}
		if (args.Length < 2 || port == 0) { Console.WriteLine("usage: TapiProviderExample [PORT] NUMBER [SECONDS] (no client's TAPI bridge found)"); return 2; }
		int seconds = args.Length > 2 ? int.Parse(args[2]) : 5;
		using (TcpClient client = new TcpClient("localhost", port))
		{
			NetworkStream stream = client.GetStream();
			Thread reader = new Thread(delegate()
			{
				try { for (string m; (m = Receive(stream)) != null; ) Console.WriteLine("< " + m); }
				catch (Exception) { }
			});
			reader.IsBackground = true;
			reader.Start();
			Send(stream, "Trace^60^TapiProviderExample: lineMakeCall " + args[1]);
			Send(stream, "MakeCall^" + args[1]);
			Console.WriteLine("> MakeCall^" + args[1]);
			Thread.Sleep(seconds * 1000);
			Send(stream, "EndCall");
			Console.WriteLine("> EndCall");
			Thread.Sleep(2000);
		}
		return 0;
	}
}
