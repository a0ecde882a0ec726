/*
 * One parameterless Show operation with no return value.
 */
namespace PELMEDEX.ThinClient.Services
{
    public interface IReminderFormService
    {
        void Show();
    }
}
