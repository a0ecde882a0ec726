/*
 * Supplies interaction bitmaps embedded in this assembly, chosen by interaction type, state and
 * size. The Interaction overload of GetImage reads the interaction's object type through the
 * connection manager, and its state where that applies. It then calls the typed overload. That
 * overload caches bitmaps in a Hashtable on one lazily created instance, builds resource names
 * with GetResString and turns magenta pixels transparent. When the connection is down or the
 * object type cannot be read, the interaction gets the generic image in the normal state.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Collections;

namespace PELMEDEX.ThinClient.Resources
{
	public class InteractionIcons
	{
        /// <summary>
        /// Cache key made of type, state and size; keys are equal only when all three match.
        /// </summary>
        private class ImageAttributes
        {
			private eIntcType _type;
			private eIntcState _state;
			private eIntcSize _size;
			
            public ImageAttributes( eIntcType type, eIntcState state, eIntcSize size )
            {
				_type    = type;
				_state	= state;
				_size    = size;
			}

			public override bool Equals(object obj)
			{
				ImageAttributes ico = obj as ImageAttributes;		

				if( ico == null )
					return false;
				
				if( _type == ico._type && _state == ico._state && _size == ico._size )
					return true;

				return false;
			}

			/// <summary>
			/// Hashes the type only, so keys that differ only in state or size share a hash code
			/// and Equals tells them apart.
			/// </summary>
			public override int GetHashCode()
			{
				unchecked
				{
					return _type.GetHashCode();
				}
			}
		}

		#region Private Fields...

		/// <summary>
		/// Guards only the creation of the instance in Inst.
		/// </summary>
		private static readonly object syncRoot = new object();
		private static InteractionIcons _instance    = null;
        /// <summary>
        /// Cache from ImageAttributes to Bitmap; entries are only ever added.
        /// </summary>
        private Hashtable _hashImages = new Hashtable();
		
		#endregion

		#region Constructors/Destructor...

		private InteractionIcons()
		{
		}
		
		#endregion
		
		#region Methods...

		/// <summary>
		/// Created once, on first access under the lock; all callers share its cache.
		/// </summary>
		private static InteractionIcons Inst
		{
			get
			{
				lock( syncRoot )
				{
					if( _instance == null )
						_instance = new InteractionIcons();

					return _instance;
				}
			}
		}

		public static System.Drawing.Image GetImage( eIntcType type, eIntcState state, eIntcSize size )
		{
			ImageAttributes img = new ImageAttributes( type, state, size );
		    if( Inst._hashImages.Contains( img ) )
			    return (System.Drawing.Image) Inst._hashImages[img];
				
            Bitmap bm = null;

            string resource = GetResString(type, state, size);
		    try
		    {
                var assembly = Inst.GetType().Assembly;
                System.IO.Stream s = assembly.GetManifestResourceStream(resource);
                // No resource of that name: bm stays null, nothing is cached and null is returned.
                if (s != null)
                {
                    bm = new Bitmap(s);
                    bm.MakeTransparent(Color.Magenta);
                    Inst._hashImages.Add(img, bm);
                }
		    }
		    catch( System.Exception )
		    {
			    // Only e32 gets a 32x32 placeholder; every other size gets 16x16. Placeholders are
			    // not cached, so the load is retried on the next call.
			    if( size == eIntcSize.e32 )
				    bm = new Bitmap(32, 32);
			    else
				    bm = new Bitmap(16, 16);
		    }

		    return bm;
        }

		private static string GetResString( eIntcType type, eIntcState state, eIntcSize size )
		{
			// Monitor and Recorder names carry no state part, so those two cases clear this flag.
			bool bState = true;
			string strType;
			switch( type )
			{
				case eIntcType.eCallback:
					strType = "Callback";
					break;
				case eIntcType.eChat:
					strType = "Chat";
					break;
				case eIntcType.eEmail:
					strType = "Email";
					break;
				case eIntcType.eGeneric:
					strType = "Generic";
					break;
				case eIntcType.eInstant:
					strType = "InstantQuestions";
					break;
				case eIntcType.eMonitor:
					bState = false;
					strType = "Monitor";
					break;
				case eIntcType.eRecorder:
					bState = false;
					strType = "Recorder";
					break;
				case eIntcType.eWeb:
					strType = "Web";
					break;
				case eIntcType.eWorkItem:
					strType = "WorkItem";
					break;
				// Any type not listed, eCall included, uses the "Calls" stem; for example eCall,
				// eHeld, e16 gives "PELMEDEX.ThinClient.Resources.Interactions.CallsHeld16nm.bmp".
				default:
					strType = "Calls";
					break;
			}

			string strState;
			if( bState )
			{
				switch( state )
				{
					case eIntcState.eConnected:
						strState = "Connected";
						break;
					case eIntcState.eDisconnected:
						strState = "Disconnected";
						break;
					case eIntcState.eHeld:
						strState = "Held";
						break;
					// eNormal and any state not listed use "Normal".
					default:
						strState = "Normal";
						break;
				}
			}
			else
				strState = string.Empty;

			string strSize;
			// Only e16 gives "16", anything else "32"; for example eMonitor at e32 gives
			// "PELMEDEX.ThinClient.Resources.Interactions.Monitor32nm.bmp" whatever the state.
			if( size == eIntcSize.e16 )
				strSize = "16";
			else
				strSize = "32";

			return String.Format("PELMEDEX.ThinClient.Resources.Interactions.{0}{1}{2}nm.bmp", strType, strState, strSize);
		}
		#endregion

        public static System.Drawing.Image GetImage(Interaction p_intc, eIntcSize p_size)
        {
            string concrete;
            // These defaults stand when the connection is down, the object type cannot be read or
            // no state test succeeds.
            eIntcState state = eIntcState.eNormal;
            eIntcType type = eIntcType.eGeneric;
            bool stateApplies = true;

            // Nothing is queried while the connection manager is not up; the generic normal image
            // is returned.
            if (Desktop.ConnManager.Up)
            {
                if (Desktop.ConnManager.Interactions.QueryWatchedAttribute(
                        p_intc,
                        "Eic_ObjectType",
                        out concrete))
                {
                    switch (concrete)
                    {
                        case "Call":
                            {
                                string strMonitorType;

                                Desktop.ConnManager.Interactions.QueryWatchedAttribute(p_intc, "Eic_MonitorType", out strMonitorType);
                                // A call whose monitor type is "C" or "M" is shown as eMonitor.
                                // stateApplies stays true, so a state is still looked up, but
                                // GetResString leaves the state out of eMonitor names.
                                switch (strMonitorType)
                                {
                                    case "C":
                                    case "M":
                                        {
                                            type = eIntcType.eMonitor;
                                            break;
                                        }
                                    default:
                                        {
                                            type = eIntcType.eCall;
                                            break;
                                        }
                                }
                                break;
                            }
                        case "Callback":
                            {
                                type = eIntcType.eCallback;
                                break;
                            }
                        case "Chat":
                            {
                                type = eIntcType.eChat;
                                break;
                            }
                        case "Email":
                            {
                                type = eIntcType.eEmail;
                                break;
                            }
                        // String switches match exactly and case-sensitively, spaces included; any
                        // other object type falls through to eGeneric.
                        case "Instant Question":
                            {
                                type = eIntcType.eInstant;
                                break;
                            }
                        case "Web Collaboration":
                            {
                                type = eIntcType.eWeb;
                                break;
                            }
                        // Monitor and recorder objects skip the state checks entirely.
                        case "Monitor Object":
                            {
                                type = eIntcType.eMonitor;
                                stateApplies = false;
                                break;
                            }
                        case "Recorder Object":
                            {
                                type = eIntcType.eRecorder;
                                stateApplies = false;
                                break;
                            }
                        case "Work Item":
                            {
                                type = eIntcType.eWorkItem;
                                break;
                            }
                        default:
                            {
                                type = eIntcType.eGeneric;
                                break;
                            }
                    }

                    if (stateApplies)
                    {
                        // The checks run in order and the first that holds wins: connected, then
                        // disconnected, then held. If none holds, the state stays eNormal.
                        ClientHelpers.IntcHelpers intcHelper = new ClientHelpers.IntcHelpers(Desktop.ConnManager.Interactions);

                        if (intcHelper.IsConnected(p_intc))
                        {
                            state = eIntcState.eConnected;
                        }
                        else if (intcHelper.IsDisconnected(p_intc))
                        {
                            state = eIntcState.eDisconnected;
                        }
                        else if (intcHelper.IsHeld(p_intc))
                        {
                            state = eIntcState.eHeld;
                        }
                    }
                }
            }

            return GetImage(type, state, p_size);
        }
	}
}
