// Stand-in for the Office interop assembly (Microsoft.Office.Core): a button; PasteFace takes its image from the
// clipboard, Execute clicks it.
namespace Microsoft.Office.Core
{
	public class CommandBarButton : CommandBarControl, _CommandBarButton
	{
		public CommandBarButton() : base(MsoControlType.msoControlButton) { }
		public event _CommandBarButtonEvents_ClickEventHandler Click;
		public MsoButtonStyle Style { get; set; }
		public MsoButtonState State { get; set; }
		public stdole.IPictureDisp Picture { get; set; }
		public stdole.IPictureDisp Mask { get; set; }
		/// <summary>The image last pasted from the clipboard, or null.</summary>
		public System.Drawing.Image Face { get; private set; }
		public void PasteFace()
		{
			if (!System.Windows.Forms.Clipboard.ContainsImage()) throw new System.InvalidOperationException("The clipboard holds no image.");
			Face = System.Windows.Forms.Clipboard.GetImage();
		}
		public void Execute()
		{
			bool cancel = false;
			if (Enabled && Click != null) Click(this, ref cancel);
		}
	}
}
