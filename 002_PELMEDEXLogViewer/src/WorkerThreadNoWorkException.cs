namespace PELMEDEX.LogViewer
{
    /// <summary>Thrown in the reading thread when a task turns out to have nothing to do.</summary>
    public class WorkerThreadNoWorkException : System.Exception
    {
    }
}
