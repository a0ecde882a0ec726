using System;
using System.Collections;
using System.Collections.Specialized;

namespace PELMEDEX.ThinClient.ClientLib
{
	/// <summary>
	/// Keep track of directory watches for the client library
	/// </summary>
	internal class DirectoryWatch
	{
		/// <summary>
		/// Maps a directory name to an ArrayList of callbacks. Adds to a list take the lock on
		/// m_watchers, as do the readers.
		/// </summary>
		private HybridDictionary m_watchers = new HybridDictionary();

		/// <summary>
		/// return the set of watchers for this directory
		/// </summary>
		internal IDirectoryCallback[] watchers( string p_directoryName )
		{
			IDirectoryCallback[] result = null;
			ArrayList watchers = m_watchers[p_directoryName] as ArrayList;
			if (watchers == null)
			{
				result = new IDirectoryCallback[0];
			}
			else
			{
				lock( m_watchers )
				{
					result = (IDirectoryCallback[])watchers.ToArray(typeof(IDirectoryCallback));
				}
			}
			return result;
		}


		/// <summary>
		/// Add  a watcher to the call back list
		/// </summary>
		internal bool add( string p_directoryName, IDirectoryCallback p_callback )
		{
			bool result = false;
			lock( m_watchers )
			{
				ArrayList watchers = m_watchers[p_directoryName] as ArrayList;
				if (watchers == null)
				{
					// The list is looked up inside the lock, so only one list is built per directory.
					watchers = new ArrayList();
					watchers.Add( p_callback );
					m_watchers[p_directoryName] = watchers; 
					result = true;
				}
				else
				{
					if (!watchers.Contains( p_callback ))
					{
						watchers.Add( p_callback );
						result = true;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Remov ea watcher from the call back list.
		/// </summary>
		internal bool remove( string p_directoryName, IDirectoryCallback p_callback )
		{
			bool result = false;
			ArrayList watchers = m_watchers[p_directoryName] as ArrayList;
			if (watchers != null)
			{
				lock( m_watchers )
				{
					if (watchers.Contains( p_callback ))
					{
						watchers.Remove( p_callback );
						result = true;
					}					
				}
			}
			return result;
		}

		/// <summary>
		/// Returns the names from p_directoryNames that p_callback does not watch, including
		/// directories with no watchers at all, in input order.
		/// </summary>
		internal string[] queryNotWatched( string[] p_directoryNames, IDirectoryCallback p_callback )
		{
			ArrayList result = new ArrayList();
			lock( m_watchers )
			{
				foreach( string dirName in p_directoryNames)
				{
					ArrayList watchers = m_watchers[dirName] as ArrayList;
					if (watchers != null )
					{
						if (!watchers.Contains( p_callback ))
						{
							result.Add( dirName );
						}
					}
					else
					{
						result.Add( dirName );
					}
				}
			}
			return (string[])result.ToArray( typeof( string ));
		}
		internal string[] queryWatched( string[] p_directoryNames, IDirectoryCallback p_callback )
		{
			ArrayList result = new ArrayList();
			lock( m_watchers )
			{
				foreach( string dirName in p_directoryNames)
				{
					ArrayList watchers = m_watchers[dirName] as ArrayList;
					if (watchers != null && watchers.Contains( p_callback ))
					{
						result.Add( dirName );
					}
				}
			}
			return (string[])result.ToArray( typeof( string ));
		}

	} // DirectoryWatch class
}
