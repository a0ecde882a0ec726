/*
 * Supplies a handler whose signature matches ResolveEventHandler for assemblies the runtime could
 * not locate. It reduces the requested name to its simple name and first looks for a matching
 * reference of this assembly, loading that reference by its full AssemblyName. If no reference
 * matches, it probes for a DLL of that name beside this assembly. A thread-static guard keeps a
 * load of a reference from resolving back into the same reference on that thread. It returns null
 * when neither route produces an assembly.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;

namespace PELMEDEX.Integrations
{
	/// <summary>
	/// The .NET runtime doesn't normally look for managed assemblies in remote directories.
	/// Using this class allows the runtime to find assemblies in the same directory as this assembly.
	/// </summary>
	[ComVisible (false)]
	public class RemoteAssemblyResolver
	{
		/// <summary>
		/// The static constructor sets up the default trace sinks before the topic is first used,
		/// and the _Init flag makes any later Init call do nothing.
		/// </summary>
		private static class TraceTopics
		{
			static TraceTopics()
			{
				Init();
			}
			
			public static void Init()
			{
				if (!_Init)
				{
					I3Trace.initialize_default_sinks();
					_Init = true;
				}
			}
			
			private static bool _Init = false;
			
			private static TraceRemoteAssemblyResolverTopic _RemoteAssemblyResolver = new TraceRemoteAssemblyResolverTopic();
			
			public static TraceRemoteAssemblyResolverTopic RemoteAssemblyResolver
			{
				get
				{
					return _RemoteAssemblyResolver;
				}
			}
		}
		
		private class TraceRemoteAssemblyResolverTopic : TopicTracer
		{
			public static int hdl = I3Trace.initialize_topic("RemoteAssemblyResolver");
			public override int get_handle() { return hdl; }
		}
		
		// Simple name whose reference load is in progress on this thread.
		[ThreadStatic]
		private static string _Loading;
		
		
		public static Assembly ResolveAssemblyHandler(object sender, ResolveEventArgs args)
		{
			// The Name property sometimes contains the Retail/Debug etc and sometimes doesn't
			
			string name;
			
			int pos = args.Name.IndexOf( ',' );
			
			if (pos == -1)
			{
				name = args.Name;
			}
			else
			{
				name = args.Name.Substring(0,pos);
			}
			
			using (ScopeTrace scope = TraceTopics.RemoteAssemblyResolver.scope("RemoteAssemblyResolver.ResolveAssemblyHandler: Name={}, FullName={}", name, args.Name))
			{
				AssemblyName[] references = Assembly.GetExecutingAssembly().GetReferencedAssemblies();
	
				foreach (AssemblyName name2 in references)
				{
					TraceTopics.RemoteAssemblyResolver.verbose("Checking {}", name2.FullName);
	
					// The comparison is case-sensitive. If loading this reference raises the
					// resolve event again for the same name on this thread, the guard skips the
					// match and falls through to the file probe instead of recursing.
					if (String.Compare(name2.Name, name) == 0 && _Loading != name)
					{
						// The outer value is restored in finally, so nested resolutions of other
						// names keep their own guard and the guard is cleared even when Load
						// throws.
						string previous = _Loading;
						_Loading = name;
						Assembly found;
						try
						{
							found = Thread.GetDomain().Load(name2);
						}
						finally
						{
							_Loading = previous;
						}
						
						TraceTopics.RemoteAssemblyResolver.note("Found {}, {} for {}", found.CodeBase, found.FullName, name);
						
						return found;
					}
				}
	
				// For name "Foo" this is the folder holding this assembly plus "Foo.dll".
				string loadpath = Path.Combine(Path.GetDirectoryName( Assembly.GetExecutingAssembly().Location), name + ".dll");

				if (File.Exists( loadpath ) )
				{
					try
					{
						Assembly loaded = Assembly.LoadFile( loadpath );
						
						if (loaded != null)
						{
							TraceTopics.RemoteAssemblyResolver.note("Assembly found at {}", loadpath );
							return loaded;
						}
						else
						{
							TraceTopics.RemoteAssemblyResolver.note("Assembly found at {} but not loaded successfully", loadpath);
						}
					}
					catch (Exception e)
					{
						TraceTopics.RemoteAssemblyResolver.status("Assembly found at {}, but there was an error loading it: {}", loadpath, e.Message);
					}
				}
				else
				{
					TraceTopics.RemoteAssemblyResolver.note("Assembly not found at {}", loadpath);
				}
				// Null reports to the runtime that this handler could not resolve the name.
				return null;
			}
		}
		
		
		
	}
}
