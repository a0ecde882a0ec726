namespace PELMEDEX.Windows.Forms.Html.Interfaces
{
    /// <summary>An image embedded in an HTML document (cid: ContentID) and where its file is.</summary>
    public interface IContentAttachment
    {
        string Name { get; set; }
        string AttachmentPath { get; set; }
        string ContentID { get; set; }
        object Tag { get; set; }
    }
}
