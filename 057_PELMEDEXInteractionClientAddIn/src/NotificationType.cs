namespace PELMEDEX.InteractionClient.AddIn
{
    /// <summary>Kind of a notification; chooses its icon.</summary>
    public enum NotificationType
    {
        None,
        Info,
        Question,
        Warning,
        Error
    }
}
