/*
 * Plain holder implementing IContentAttachment with a name, a file path, a content ID and an
 * untyped tag. HtmlTextControl builds one per email attachment, keeps the source attachment in Tag
 * and fills AttachmentPath with a downloaded image file when it has one.
 */
using PELMEDEX.Windows.Forms.Html.Interfaces;

namespace PELMEDEX.ThinClient.Interactions
{
    internal class HtmlContentAttachment : IContentAttachment
    {
        string _name;
        string _path;
        string _contentID;
        /// <summary>
        /// HtmlTextControl stores the source EmailAttachment here and reads it back with an 'as'
        /// cast, skipping any entry whose tag is another type.
        /// </summary>
        object _tag;

        #region IContentAttachment Members

        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
               _name = value;
            }
        }

        public string AttachmentPath
        {
            get
            {
                return _path;
            }
            set
            {
                _path = value;
            }
        }

        public string ContentID
        {
            get
            {
                return _contentID;
            }

            set
            {
                _contentID = value;
            }
        }

        public object Tag
        {
            get
            {
                return _tag;
            }
            set
            {
                _tag = value;
            }
        }

        #endregion

        /// <summary>
        /// The default constructor
        /// </summary>
        public HtmlContentAttachment()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="HtmlContentAttachment"/> class.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="contentId">The content id.</param>
        /// <param name="name">The name.</param>
        public HtmlContentAttachment(string path, string contentId, string name):
            this(path, contentId)

        {
            // The two-argument constructor runs first and sets path and content ID, so only the
            // name is assigned here.
            _name = name;
        }

        /// <summary>
        /// Name stays null here, and a null path or content ID is stored as given.
        /// </summary>
        public HtmlContentAttachment(string path, string contentId)
        {
            _path = path;
            _contentID = contentId;
        }
    }
}
