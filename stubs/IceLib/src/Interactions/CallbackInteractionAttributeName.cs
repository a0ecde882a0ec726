// Stand-in for the vendor client SDK (PELMEDEX.IceLib): attribute names of callback requests (in the data file: callbackPhone, callbackMessage).
namespace PELMEDEX.IceLib.Interactions
{
    public static class CallbackInteractionAttributeName
    {
        public const string CallbackPhone = "Eic_CallbackPhone", CallbackMessage = "Eic_CallbackMessage", CallbackCompletion = "Eic_CallbackCompletion";
    }
}
