// Stand-in for the Office interop assembly (Microsoft.Office.Core): the controls of a command bar or popup (1-based).
using System;
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Office.Core
{
	public class CommandBarControls : IEnumerable
	{
		private readonly List<CommandBarControl> m_list = new List<CommandBarControl>();
		internal CommandBarControls(CommandBar parent) { Parent = parent; }
		public CommandBar Parent { get; private set; }
		public int Count { get { return m_list.Count; } }
		public CommandBarControl this[object Index]
		{
			get
			{
				if (Index is string)
				{
					foreach (CommandBarControl c in m_list) if (c.Caption == (string)Index) return c;
					throw new ArgumentException("No control captioned " + Index);
				}
				return m_list[Convert.ToInt32(Index) - 1];
			}
		}
		/// <summary>Adds a control of the type before the 1-based position Before (default: at the end).</summary>
		public CommandBarControl Add(object Type = null, object Id = null, object Parameter = null, object Before = null, object Temporary = null)
		{
			// Here Temporary is ignored and an Id only sets the property; in Office an Id adds
			// that built-in control with its caption and action, and Temporary drops the control
			// when the application closes.
			MsoControlType t = CommandBar.Given(Type) ? (MsoControlType)Convert.ToInt32(Type) : MsoControlType.msoControlButton;
			CommandBarControl c;
			if (t == MsoControlType.msoControlPopup) c = new CommandBarPopup();
			else if (t == MsoControlType.msoControlComboBox || t == MsoControlType.msoControlDropdown || t == MsoControlType.msoControlEdit) c = new CommandBarComboBox(t);
			else c = new CommandBarButton();
			c.Owner = this;
			if (CommandBar.Given(Id)) c.Id = Convert.ToInt32(Id);
			if (CommandBar.Given(Parameter)) c.Parameter = Parameter as string;
			int at = CommandBar.Given(Before) ? Math.Min(Math.Max(Convert.ToInt32(Before) - 1, 0), m_list.Count) : m_list.Count;
			m_list.Insert(at, c);
			return c;
		}
		internal void Remove(CommandBarControl c) { m_list.Remove(c); }
		internal int IndexOf(CommandBarControl c) { return m_list.IndexOf(c) + 1; }
		public IEnumerator GetEnumerator() { return m_list.GetEnumerator(); }
	}
}
