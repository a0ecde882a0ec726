/*
 * Assigns each named action a fixed integer, 0 through 59 with no gaps or repeats, in groups
 * headed by comments, and adds eLast as the only alias.
 */
using System.Resources;

namespace PELMEDEX.ThinClient.Resources
{
	/// <summary>
	/// Constants for actions on things.
	/// </summary>
	public enum eActnType
	{
		// Interaction.
		eAssistance = 0,
		eCoach = 1,
		eDisconnect = 2,
		eHold = 3,
		eJoin = 4,
		eListen = 5,
		eMute = 6,
		ePause = 7,
		ePickup = 8,
		ePrivate = 9,
		eRecord = 10,
		eTransfer = 11,
		eVoicemail = 12,

		// Telephony.
		eCamp = 13,
		/// <summary>
		/// This value, 14, differs from eChat in eIntcType, which is 2; the two enums are separate
		/// types, so a value moves between them only by an explicit cast.
		/// </summary>
		eChat = 14,
		eConsult = 15,
		eConsultMobile = 16,
		eConsultHome = 17,
		eConsultHome2 = 18,
		eConsultBusiness = 19,
		eConsultBusiness2 = 20,
		eDial = 21,
		eDialAssistant = 22,
		eDialBusiness = 23,
		eDialBusiness2 = 24,
		eDialFax = 25,
		eDialPager = 26,
		eDialHome = 27,
		eDialHome2 = 28,
		eDialMobile = 29,
		eNewMailBusiness = 30,
		eNewMailHome = 31,
		ePark = 32,
		eParkOrbit = 33,
		eProblemReport = 34,
		eProperties = 35,
		eStatus = 36,
		eSendMail = 37,
		eSpam = 38,
		eTransferBlind = 39,
		eTransferBlindMobile = 40,
		eTransferBlindHome = 41,
		eTransferBlindHome2 = 42,
		eTransferBlindBusiness = 43,
		eTransferBlindBusiness2 = 44,

		// DeepSee.
		eResponseManagement = 45,

		// QuickCallRules
		eQuickCallRules = 46,

		// Tracker
		eTracker = 47,
		eTrackerQuickAddContact = 48,
		eTrackerShowInteractionProperties = 49,
		eTrackerQuickAddOrganization = 50,
		eTrackerQuickAddLocation = 51,
		eTrackerResolveBy = 52,
        eCheckNames = 53,
        eSpellCheck = 54,

        //Email
        eAccountCode = 55,
        eNewEmailInteraction = 56,
		eLaunchProcess = 57,
		eDefaultContext = 58,
		eSaveContext = 59,

		/// <summary>
		/// eLast adds no value of its own but is a second name for 52, so converting 52 to text may
		/// give either name.
		/// </summary>
		eLast = eTrackerResolveBy
	}
}
