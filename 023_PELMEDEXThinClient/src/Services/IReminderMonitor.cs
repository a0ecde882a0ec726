/*
 * A Start and Stop pair, both parameterless and returning nothing.
 */
namespace PELMEDEX.ThinClient.Services
{
    public interface IReminderMonitor
    {
        void Start();
        void Stop();
    }
}
