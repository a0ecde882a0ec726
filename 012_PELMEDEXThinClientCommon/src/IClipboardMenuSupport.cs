namespace PELMEDEX.ThinClient.Common
{
	/// <summary>
	/// A control that answers the clipboard edit menu itself instead of through the standard
	/// edit-control messages.
	/// </summary>
	public interface IClipboardMenuSupport
	{
		bool CanUndo { get; }
		bool CanCut { get; }
		bool CanCopy { get; }
		bool CanPaste { get; }
		bool CanDelete { get; }
		bool CanSelectAll { get; }
		void PerformUndo();
		void PerformCut();
		void PerformCopy();
		void PerformPaste();
		void PerformDelete();
		void PerformSelectAll();
	}
}
