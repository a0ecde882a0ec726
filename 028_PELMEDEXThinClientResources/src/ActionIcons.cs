/*
 * Supplies action bitmaps embedded in this assembly, picked by action type and size. GetImage
 * builds an ImageAttributes key and returns the cached bitmap if there is one. Otherwise it asks
 * GetResString for the manifest resource name, loads the bitmap, makes its magenta pixels
 * transparent and caches it. The cache is a Hashtable on one lazily created instance, reached only
 * through Inst. A missing resource returns null and is not cached, so the next call tries again. A
 * load that throws returns a blank 24x24 or 16x16 bitmap, which is also not cached.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Collections;

namespace PELMEDEX.ThinClient.Resources
{
	public class ActionIcons
	{
        /// <summary>
        /// Cache key that pairs an action type with a size; two keys are equal only when both
        /// fields match.
        /// </summary>
        private class ImageAttributes
        {
			private eActnType _type;
			private eActnSize _size;
			
            public ImageAttributes( eActnType type, eActnSize size )
            {
				_type    = type;
				_size    = size;
			}

			public override bool Equals(object obj)
			{
				ImageAttributes ico = obj as ImageAttributes;		

				if( ico == null )
					return false;
				
				if( _type == ico._type && _size == ico._size )
					return true;

				return false;
			}

			/// <summary>
			/// Hashes the type alone, so the e16 and e24 entries for one action share a hash code
			/// and Equals tells them apart; equal keys still always hash alike.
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
		private static ActionIcons _instance    = null;
        /// <summary>
        /// Maps ImageAttributes keys to loaded Bitmaps; GetImage adds entries and nothing removes
        /// them, so each image stays for the life of the instance.
        /// </summary>
        private Hashtable _hashImages = new Hashtable();
		
		#endregion

		#region Constructors/Destructor...

		/// <summary>
		/// Private, so Inst is the only place an instance is made.
		/// </summary>
		private ActionIcons()
		{
		}
		
		#endregion		
		
		#region Methods...

		/// <summary>
		/// Creates the instance on first use inside the lock, so concurrent first callers get the
		/// same object and therefore the same cache.
		/// </summary>
		private static ActionIcons Inst
		{
			get
			{
				lock( syncRoot )
				{
					if( _instance == null )
						_instance = new ActionIcons();

					return _instance;
				}
			}
		}

		public static System.Drawing.Image GetImage( eActnType type, eActnSize size )
		{
			// A new key object is built on every call; the lookup still hits because
			// ImageAttributes overrides Equals and GetHashCode instead of relying on reference
			// identity.
			ImageAttributes img = new ImageAttributes( type, size );
		    if( Inst._hashImages.Contains( img ) )
			    return (System.Drawing.Image) Inst._hashImages[img];
				
            Bitmap bm = null;

            string resource = GetResString(type, size);
		    try
		    {
                // Reads from the assembly that defines ActionIcons.
                var assembly = Inst.GetType().Assembly;
                System.IO.Stream s = assembly.GetManifestResourceStream(resource);
                // A null stream means no resource has that name: bm stays null, nothing is cached
                // and the caller receives null.
                if (s != null)
                {
                    bm = new Bitmap(s);
                    // Pure magenta pixels in the source bitmap become transparent before the
                    // bitmap is cached.
                    bm.MakeTransparent(Color.Magenta);
                    Inst._hashImages.Add(img, bm);
                }
		    }
		    catch( System.Exception )
		    {
			    // Only e24 gets a 24x24 placeholder; e16 and any other value get 16x16. The
			    // placeholder is not cached, so a later call retries the load.
			    if( size == eActnSize.e24 )
				    bm = new Bitmap(24, 24);
			    else
				    bm = new Bitmap(16, 16);
		    }

		    return bm;
        }

		/// <summary>
		/// Builds the manifest resource name from a type name and a size. For example, eHold at e16
		/// gives "PELMEDEX.ThinClient.Resources.Actions.Hold16nm.bmp".
		/// </summary>
		private static string GetResString( eActnType type, eActnSize size )
		{
			string strType;
			// Each case gives the file stem for one action. ePickup maps to "PickUp" with a
			// capital U, so a stem does not always match the enum name.
			switch( type )
			{
				case eActnType.eAssistance:
					strType = "Assistance";
					break;
				case eActnType.eCamp:
					strType = "Camp";
					break;
				case eActnType.eChat:
					strType = "Chat";
					break;
				case eActnType.eCoach:
					strType = "Coach";
					break;
				case eActnType.eDisconnect:
					strType = "Disconnect";
					break;
				case eActnType.eConsult:
					strType = "Consult";
					break;
				case eActnType.eConsultMobile:
					strType = "ConsultMobile";
					break;
				case eActnType.eConsultHome:
					strType = "ConsultHome";
					break;
				case eActnType.eConsultHome2:
					strType = "ConsultHome2";
					break;
				case eActnType.eConsultBusiness:
					strType = "ConsultBusiness";
					break;
				case eActnType.eConsultBusiness2:
					strType = "ConsultBusiness2";
					break;
				case eActnType.eDial:
					strType = "Dial";
					break;
				case eActnType.eDialAssistant:
					strType = "DialAssistant";
					break;
				case eActnType.eDialBusiness:
					strType = "DialBusiness";
					break;
				case eActnType.eDialBusiness2:
					strType = "DialBusiness2";
					break;
				case eActnType.eDialFax:
					strType = "DialFax";
					break;
				case eActnType.eDialPager:
					strType = "DialPager";
					break;
				case eActnType.eDialHome:
					strType = "DialHome";
					break;
				case eActnType.eDialHome2:
					strType = "DialHome2";
					break;
				case eActnType.eDialMobile:
					strType = "DialMobile";
					break;
				case eActnType.eHold:
					strType = "Hold";
					break;
				case eActnType.eJoin:
					strType = "Join";
					break;
				case eActnType.eListen:
					strType = "Listen";
					break;
				case eActnType.eMute:
					strType = "Mute";
					break;
				case eActnType.eNewMailBusiness:
					strType = "NewMailBusiness";
					break;
				case eActnType.eNewMailHome:
					strType = "NewMailHome";
					break;
				case eActnType.ePark:
					strType = "Park";
					break;
				case eActnType.eParkOrbit:
					strType = "ParkOrbit";
					break;
				case eActnType.ePause:
					strType = "Pause";
					break;
				case eActnType.ePickup:
					strType = "PickUp";
					break;
				case eActnType.ePrivate:
					strType = "Private";
					break;
				case eActnType.eProblemReport:
					strType = "ProblemReport";
					break;
				case eActnType.eProperties:
					strType = "Properties";
					break;
				case eActnType.eRecord:
					strType = "Record";
					break;
				case eActnType.eStatus:
					strType = "Status";
					break;
				case eActnType.eTransfer:
					strType = "Transfer";
					break;
				case eActnType.eVoicemail:
					strType = "Voicemail";
					break;
				case eActnType.eSpam:
					strType = "Spam";
					break;
				case eActnType.eSendMail:
					strType = "SendMail";
					break;
				case eActnType.eTransferBlind:
					strType = "TransferBlind";
					break;
				case eActnType.eTransferBlindMobile:
					strType = "TransferBlindMobile";
					break;
				case eActnType.eTransferBlindHome:
					strType = "TransferBlindHome";
					break;
				case eActnType.eTransferBlindHome2:
					strType = "TransferBlindHome2";
					break;
				case eActnType.eTransferBlindBusiness:
					strType = "TransferBlindBusiness";
					break;
				case eActnType.eTransferBlindBusiness2:
					strType = "TransferBlindBusiness2";
					break;
				case eActnType.eResponseManagement:
					strType = "ResponseManagement";
					break;
				case eActnType.eQuickCallRules:
					strType = "QuickCallRules";
					break;
				case eActnType.eTracker:
					strType = "Tracker";
					break;
				case eActnType.eTrackerQuickAddContact:
					strType = "TrackerQuickAddContact";
					break;
				case eActnType.eTrackerShowInteractionProperties:
					strType = "TrackerShowInteractionProperties";
					break;
				case eActnType.eTrackerQuickAddOrganization:
					strType = "TrackerQuickAddOrganization";
					break;
				case eActnType.eTrackerQuickAddLocation:
					strType = "TrackerQuickAddLocation";
					break;
				case eActnType.eTrackerResolveBy:
					strType = "TrackerResolveBy";
					break;
				case eActnType.eCheckNames:
					strType = "CheckNames";
					break;
				case eActnType.eSpellCheck:
					strType = "SpellCheck";
					break;
				case eActnType.eAccountCode:
					strType = "AccountCode";
					break;
				case eActnType.eNewEmailInteraction:
					strType = "NewEmailInteraction";
					break;
				// An unlisted action type adds no text, so only the size is left in the name.
				default:
					strType = string.Empty;
					break;
			}

			string strSize;
			// Only e16 gives "16"; e24 and any other value give "24".
			if( size == eActnSize.e16 )
				strSize = "16";
			else
				strSize = "24";

            return String.Format("PELMEDEX.ThinClient.Resources.Actions.{0}{1}nm.bmp", strType, strSize);
		}

		#endregion
	}
}
