namespace PELMEDEX.LogViewer
{
    /// <summary>A page of the options dialog: it shows and stores its part of the configuration.</summary>
    public interface IOptionsPage
    {
        void LoadConfig(Configuration cfg);
        void SaveConfig(Configuration cfg);
    }
}
