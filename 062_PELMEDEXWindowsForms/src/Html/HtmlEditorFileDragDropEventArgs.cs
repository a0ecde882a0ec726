/*
 * Event data carrying, as one array, the paths of the files dropped on the editor.
 */
using System;

namespace PELMEDEX.Windows.Forms.Html
{
    /// <summary>Files dropped on the editor.</summary>
    public class HtmlEditorFileDragDropEventArgs : EventArgs
    {
        public HtmlEditorFileDragDropEventArgs(string[] fileList) { FileList = fileList; }
        public string[] FileList { get; private set; }
    }
}
