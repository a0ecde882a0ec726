namespace PELMEDEX.Client.Common.UI
{
    /// <summary>Reports the progress of a long job to a window.</summary>
    public interface IProgressCallback
    {
        void Start();
        void Stop();
        void SetProgress(int progress);
        void SetRange(int lower, int upper);
        void SetProgressText(string text);
    }
}
