using System.Collections.Generic;

namespace PELMEDEX.LogViewer
{
    /// <summary>
    /// Undo/redo history of a log window's filter: each state holds the named (saved) filter XML,
    /// the ad-hoc filter XML and their combination.
    /// </summary>
    public class LogWindowFilterStack
    {
        private List<string[]> m_states = new List<string[]>();
        private int m_current = -1;

        public bool IsUninitialized { get { return m_current < 0; } }
        public bool CanUndo { get { return m_current > 0; } }
        public bool CanRedo { get { return m_current < m_states.Count - 1; } }
        public string CurrentNamedXml { get { return Current(0); } }
        public string CurrentAdHocXml { get { return Current(1); } }
        public string CurrentCombinedXml { get { return Current(2); } }

        private string Current(int i)
        {
            return m_current < 0 ? string.Empty : m_states[m_current][i];
        }

        /// <summary>A new state drops the states that could have been redone.</summary>
        public void push(string namedXml, string adHocXml, string combinedXml)
        {
            m_states.RemoveRange(m_current + 1, m_states.Count - m_current - 1);
            m_states.Add(new string[] { namedXml, adHocXml, combinedXml });
            m_current = m_states.Count - 1;
        }

        public void undo()
        {
            if (CanUndo)
                m_current--;
        }

        public void redo()
        {
            if (CanRedo)
                m_current++;
        }

        public void copy_from(LogWindowFilterStack other)
        {
            m_states = new List<string[]>(other.m_states);
            m_current = other.m_current;
        }
    }
}
