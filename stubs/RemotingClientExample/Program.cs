// Example (plays an integration, the client's remote caller): a second process on this computer that subscribes to the
// main client's remote session events, takes the IRemoteSession that the remoting plug-in (034) publishes on localhost
// and calls its jobs. Usage: RemotingClientExample [param NAME] [pop] [transfer ID] [dialpad] [help ID] [status] [watch QUEUE SECONDS]
using System;
using System.Collections;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Threading;
using PELMEDEX.Integrations;
using PELMEDEX.ThinClient;

class QueuePrinter : MarshalByRefObject, IRemoteQueueWatchEvents
{
	public override object InitializeLifetimeService() { return null; }
	public void OnInteractionAdded(Interaction i, string q, string[] a, InteractionDetails d) { Console.WriteLine("added {0} in {1}: {2}", i.ID, q, d); }
	public void OnInteractionModified(Interaction i, string q, string[] a, InteractionDetails d) { Console.WriteLine("modified {0} ({1}): {2}", i.ID, string.Join(",", a), d); }
	public void OnInteractionRemoved(Interaction i, string q) { Console.WriteLine("removed {0} from {1}", i.ID, q); }
	public void OnConferenceItemAdded(Interaction i, string q, Interaction c, int id, InteractionDetails d) { Console.WriteLine("conference {0} + {1}", id, i.ID); }
	public void OnConferenceItemModified(Interaction i, string q, Interaction c, int id, string[] a, InteractionDetails d) { Console.WriteLine("conference {0} ~ {1}", id, i.ID); }
	public void OnConferenceItemRemoved(Interaction i, string q, Interaction c, int id, InteractionDetails d) { Console.WriteLine("conference {0} - {1}", id, i.ID); }
	public void OnQueueLostRights(string q) { Console.WriteLine("lost rights to {0}", q); }
	public void OnQueueVisibilityChange(int buttons) { Console.WriteLine("enabled buttons 0x{0:x}", buttons); }
}

static class Program
{
	static int Main(string[] args)
	{
		// a channel of its own (free port, localhost) that receives the client's calls back
		Hashtable props = new Hashtable();
		props["port"] = 0;
		props["machineName"] = "localhost";
		props["name"] = "remotingclientexample";
		BinaryServerFormatterSinkProvider server = new BinaryServerFormatterSinkProvider();
		server.TypeFilterLevel = System.Runtime.Serialization.Formatters.TypeFilterLevel.Full;
		TcpChannel channel = new TcpChannel(props, new BinaryClientFormatterSinkProvider(), server);
		ChannelServices.RegisterChannel(channel, false);

		// subscribe: the client sends the URLs of its remote session at once if it is connected, else when it connects
		string remoteSessionUrl = null;
		ManualResetEvent connected = new ManualResetEvent(false);
		RemoteSessionEvents events = new RemoteSessionEvents();
		events.NewConn += delegate(string url, string sessionUrl)
		{
			Console.WriteLine("client session: {0} (ClientLib session {1})", url, sessionUrl);
			remoteSessionUrl = url;
			connected.Set();
		};
		events.ConnDown += delegate { Console.WriteLine("client connection down"); };
		events.ConnUp += delegate { Console.WriteLine("client connection up"); };
		using (new EventMonitor(channel, events, typeof(RemoteSessionEvents), "RemotingClientExample"))
		{
			if (!connected.WaitOne(30000))
			{
				Console.WriteLine("no client session published (is the client running and connected?)");
				return 1;
			}
			IRemoteSession session = (IRemoteSession)Activator.GetObject(typeof(IRemoteSession), remoteSessionUrl);
			if (args.Length == 0) args = new string[] { "param", "CRM Version", "pop", "dialpad", "status" };
			for (int i = 0; i < args.Length; i++)
			{
				switch (args[i])
				{
					case "param":
						string value;
						bool found = session.GetServerParameter(args[++i], out value);
						Console.WriteLine("server parameter {0}: {1}", args[i], found ? value : "(none)");
						break;
					case "pop": session.PopClient(); Console.WriteLine("client brought forward"); break;
					case "transfer": session.Transfer(long.Parse(args[++i])); Console.WriteLine("transfer dialog for {0}", args[i]); break;
					case "dialpad": session.ShowDialpad(); Console.WriteLine("dial pad shown"); break;
					case "help": session.RequestHelp(long.Parse(args[++i])); Console.WriteLine("help requested for {0}", args[i]); break;
					case "status": session.ChangeStatus(); Console.WriteLine("status dialog shown"); break;
					case "watch":
						QueuePrinter printer = new QueuePrinter();
						string queue = args[++i];
						session.QueueStartWatch(printer, queue, new string[] { "Eic_RemoteName" });
						Console.WriteLine("watching {0}", queue);
						Thread.Sleep(1000 * int.Parse(args[++i]));
						session.QueueStopWatch(printer, queue);
						break;
				}
			}
		}
		return 0;
	}
}
