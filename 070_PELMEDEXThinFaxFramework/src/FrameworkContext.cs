/*
 * Makes one process per program and user the owner of a loopback TCP port derived from the context
 * type and the user name. Run creates the context and handles install or uninstall arguments at
 * once. Otherwise, a failed bind means another instance is running, so the arguments are forwarded
 * to it and the process exits. The owner starts a listener thread, raises Startup and
 * StartupArguments, and runs the message loop; arguments received later are raised again on the UI
 * thread through a hidden control.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace PELMEDEX.ThinFax.Framework
{
	/// <summary>
	/// Single-instance application context. The first launch of a program (per user) owns a loopback listener and runs
	/// the message loop; a later launch sends its arguments to it and ends. "-install" and "-uninstall" raise Startup and
	/// then call the context's Install/Uninstall method instead of running.
	/// </summary>
	[Serializable]
	public class FrameworkContext : ApplicationContext
	{
		/// <summary>
		/// Static, so every context, and both Forms and RunningForms, share one list.
		/// </summary>
		private static readonly List<Form> s_Forms = new List<Form>();
		[NonSerialized] private TcpListener _listener;
		[NonSerialized] private Control _invoker;

		public event StartupEventHandler Startup;
		public event StartupArgumentsEventHandler StartupArguments;

		protected FrameworkContext() { }

		/// <summary>The open document windows (view forms).</summary>
		public static IList<Form> Forms { get { return s_Forms; } }

		public IList<Form> RunningForms { get { return s_Forms; } }

		internal static void Register(Form form) { if (!s_Forms.Contains(form)) s_Forms.Add(form); }
		internal static void Unregister(Form form) { s_Forms.Remove(form); }

		/// <summary>The loopback port of a program for the current user.</summary>
		public static int InstancePort(Type contextType)
		{
			int h = 17;
			// A fixed hash keeps the port the same on every launch, and the unsigned remainder
			// puts it between 20000 and 39999.
			foreach (char c in contextType.FullName + "|" + Environment.UserName) h = unchecked(h * 31 + c);
			return 20000 + (int)((uint)h % 20000);
		}

		public static int Run(string[] args, Type contextType)
		{
			// The true argument allows a non-public parameterless constructor.
			FrameworkContext context = (FrameworkContext)Activator.CreateInstance(contextType, true);
			foreach (string a in args)
			{
				// "-Install", "/INSTALL" and "install" all match.
				string op = a.TrimStart('-', '/').ToLowerInvariant();
				if (op == "install" || op == "uninstall")
				{
					context.OnStartup(new StartupEventArgs(true));
					MethodInfo m = contextType.GetMethod(op == "install" ? "Install" : "Uninstall", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
					// A context type without the method does nothing, and no listener is opened.
					if (m != null) m.Invoke(context, null);
					return 0;
				}
			}
			int port = InstancePort(contextType);
			try
			{
				context._listener = new TcpListener(IPAddress.Loopback, port);
				context._listener.Start();
			}
			catch (SocketException)
			{
				context._listener = null;
				// Any failure to bind is treated as a running instance; exit code 1 means the
				// forward failed as well.
				return Forward(port, args) ? 0 : 1;
			}
			// Created on the UI thread before the listener starts, so the listener can queue work
			// onto that thread with BeginInvoke.
			context._invoker = new Control();
			context._invoker.CreateControl();
			new Thread(context.Listen) { IsBackground = true, Name = "FrameworkContext" }.Start();
			context.OnStartup(new StartupEventArgs(true));
			context.OnStartupArguments(new StartupArgumentsEventArgs(true, args));
			Application.Run(context);
			// Stopping the listener makes AcceptTcpClient throw, which ends Listen.
			context._listener.Stop();
			return 0;
		}

		/// <summary>Sends a later launch's arguments to the running instance.</summary>
		private static bool Forward(int port, string[] args)
		{
			try
			{
				using (TcpClient c = new TcpClient())
				{
					c.Connect(IPAddress.Loopback, port);
					using (BinaryWriter w = new BinaryWriter(c.GetStream(), Encoding.UTF8))
					{
						w.Write(args.Length);
						// Relative paths of existing files are made absolute, since the running
						// instance has its own working directory. The message is an Int32 count
						// followed by length-prefixed UTF-8 strings, which Listen reads back in
						// the same order.
						foreach (string a in args) w.Write(Path.IsPathRooted(a) || !File.Exists(a) ? a : Path.GetFullPath(a));
					}
				}
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		private void Listen()
		{
			while (true)
			{
				try
				{
					using (TcpClient c = _listener.AcceptTcpClient())
					using (BinaryReader r = new BinaryReader(c.GetStream(), Encoding.UTF8))
					{
						string[] args = new string[r.ReadInt32()];
						for (int i = 0; i < args.Length; i++) args[i] = r.ReadString();
						_invoker.BeginInvoke(new MethodInvoker(delegate
						{
							OnStartup(new StartupEventArgs(false));
							OnStartupArguments(new StartupArgumentsEventArgs(false, args));
						}));
					}
				}
				catch (ObjectDisposedException) { return; }
				catch (SocketException) { return; }
				catch (Exception) { }
			}
		}

		protected virtual void OnStartup(StartupEventArgs e) { if (Startup != null) Startup(this, e); }
		protected virtual void OnStartupArguments(StartupArgumentsEventArgs e) { if (StartupArguments != null) StartupArguments(this, e); }
	}
}
