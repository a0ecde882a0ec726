// Stand-in for the Office interop assembly (Microsoft.Office.Core): the command bars of a window, in memory.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Office.Core
{
	public class CommandBars : IEnumerable
	{
		private readonly List<CommandBar> m_bars = new List<CommandBar>();
		public CommandBars() { ActiveMenuBar = Add("Menu Bar", MsoBarPosition.msoBarMenuBar, true, false); }
		public int Count { get { return m_bars.Count; } }
		public CommandBar ActiveMenuBar { get; private set; }
		/// <summary>By 1-based index or by name.</summary>
		public CommandBar this[object Index]
		{
			get
			{
				if (Index is string)
				{
					foreach (CommandBar b in m_bars) if (b.Name == (string)Index) return b;
					throw new ArgumentException("No command bar named " + Index);
				}
				return m_bars[Convert.ToInt32(Index) - 1];
			}
		}
		public CommandBar Add(object Name = null, object Position = null, object MenuBar = null, object Temporary = null)
		{
			CommandBar b = new CommandBar(this, Name as string ?? "Custom " + (m_bars.Count + 1),
				Position is MsoBarPosition ? (MsoBarPosition)Position : MsoBarPosition.msoBarTop, Temporary is bool && (bool)Temporary);
			m_bars.Add(b);
			return b;
		}
		internal void Remove(CommandBar b) { m_bars.Remove(b); }
		/// <summary>First control on any bar (searching popups too) with the given type, id and tag (missing ones match all).</summary>
		public CommandBarControl FindControl(object Type = null, object Id = null, object Tag = null, object Visible = null)
		{
			foreach (CommandBar b in m_bars)
			{
				CommandBarControl c = b.FindControl(Type, Id, Tag, Visible, true);
				if (c != null) return c;
			}
			return null;
		}
		public IEnumerator GetEnumerator() { return m_bars.GetEnumerator(); }
	}
}
