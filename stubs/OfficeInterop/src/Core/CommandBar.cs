// Stand-in for the Office interop assembly (Microsoft.Office.Core): a command bar (toolbar) and its controls.
using System;

namespace Microsoft.Office.Core
{
	public class CommandBar
	{
		private readonly CommandBars m_owner;
		internal CommandBar(CommandBars owner, string name, MsoBarPosition position, bool temporary)
		{
			m_owner = owner; Name = name; Position = position; Temporary = temporary;
			// Width and Height start at fixed values here and never change as controls are added,
			// unlike Office, where a bar's size follows its controls.
			Controls = new CommandBarControls(this); Enabled = true; Width = 24; Height = 26;
		}
		public string Name { get; set; }
		public string NameLocal { get { return Name; } }
		public MsoBarPosition Position { get; set; }
		public MsoBarProtection Protection { get; set; }
		public bool Temporary { get; private set; }
		public bool Visible { get; set; }
		public bool Enabled { get; set; }
		public int Left { get; set; }
		public int Top { get; set; }
		public int Width { get; set; }
		public int Height { get; set; }
		public int RowIndex { get; set; }
		public CommandBarControls Controls { get; private set; }
		public void Delete() { m_owner.Remove(this); }

		public CommandBarControl FindControl(object Type = null, object Id = null, object Tag = null, object Visible = null, object Recursive = null)
		{
			return Find(Controls, Type, Id, Tag, Visible, Recursive is bool && (bool)Recursive);
		}

		internal static CommandBarControl Find(CommandBarControls ctrls, object type, object id, object tag, object visible, bool recursive)
		{
			foreach (CommandBarControl c in ctrls)
			{
				if (Given(type) && c.Type != (MsoControlType)Convert.ToInt32(type)) { }
				else if (Given(id) && c.Id != Convert.ToInt32(id)) { }
				else if (Given(tag) && c.Tag != tag as string) { }
				else if (Given(visible) && (bool)visible && !c.Visible) { }
				else return c;
				CommandBarPopup p = c as CommandBarPopup;
				if (recursive && p != null)
				{
					CommandBarControl sub = Find(p.Controls, type, id, tag, visible, true);
					if (sub != null) return sub;
				}
			}
			return null;
		}
		internal static bool Given(object o) { return o != null && o != System.Type.Missing && !(o is System.Reflection.Missing); }
	}
}
