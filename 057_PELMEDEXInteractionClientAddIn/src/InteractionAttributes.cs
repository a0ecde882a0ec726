/*
 * Constant attribute names, the keys under which an interaction's type and state are read.
 */
namespace PELMEDEX.InteractionClient.AddIn
{
    /// <summary>Names of interaction attributes.</summary>
    public static class InteractionAttributes
    {
        public const string InteractionType = "Eic_ObjectType";
        public const string State = "Eic_State";
    }
}
