// Stand-in for the vendor client SDK (PELMEDEX.IceLib): what a response event is about (a server document, the user document, one interaction item).
namespace PELMEDEX.IceLib.People.ResponseManagement
{
    public enum ChangedResponseType { AllUserResponses, UserResponses, SingleResponse }
}
