/*
 * Marks objects whose description text can be read and written.
 */
namespace PELMEDEX.ProcessAutomation.Interface
{
    public interface IProvideDescription
    {
        string Description { get; set; }
    }
}
