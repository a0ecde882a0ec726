// Stand-in for the Office interop assembly (Microsoft.Office.Core): what every command bar control has.
namespace Microsoft.Office.Core
{
	public class CommandBarControl
	{
		internal CommandBarControls Owner;
		internal CommandBarControl(MsoControlType type) { Type = type; Visible = true; Enabled = true; Width = 23; Height = 22; }
		public MsoControlType Type { get; private set; }
		public int Id { get; internal set; }
		public string Caption { get; set; }
		public string Tag { get; set; }
		public string Parameter { get; set; }
		public string TooltipText { get; set; }
		public bool Visible { get; set; }
		public bool Enabled { get; set; }
		public bool BeginGroup { get; set; }
		public int Left { get; set; }
		public int Top { get; set; }
		public int Width { get; set; }
		public int Height { get; set; }
		public int Index { get { return Owner == null ? 0 : Owner.IndexOf(this); } }
		public CommandBar Parent { get { return Owner == null ? null : Owner.Parent; } }
		/// <summary>
		/// The Temporary argument is ignored here; in Office it makes the deletion last only for
		/// the current session.
		/// </summary>
		public void Delete(object Temporary = null) { if (Owner != null) Owner.Remove(this); Owner = null; }
	}
}
