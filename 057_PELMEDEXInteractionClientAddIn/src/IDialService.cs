/*
 * Lets add-ins place a call to a target, optionally naming a workgroup.
 */
namespace PELMEDEX.InteractionClient.AddIn
{
    /// <summary>Places calls for add-ins.</summary>
    public interface IDialService
    {
        void Dial(string target);
        void Dial(string target, string workgroup);
    }
}
