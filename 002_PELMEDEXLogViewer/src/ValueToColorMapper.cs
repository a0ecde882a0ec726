using System.Collections.Generic;

namespace PELMEDEX.LogViewer
{
    /// <summary>
    /// Gives each distinct value of the colouring column its own light background colour (RGB),
    /// handed out in order of first appearance from a fixed palette; the empty value stays white.
    /// </summary>
    public class ValueToColorMapper
    {
        private static readonly uint[] s_palette =
        {
            0xFFE0E0, 0xE0FFE0, 0xE0E0FF, 0xFFFFC0, 0xFFE0FF, 0xC0FFFF, 0xFFD8B0, 0xD8C8FF,
            0xC8FFC8, 0xFFC8D8, 0xE8E8C0, 0xC0E0F0, 0xF0D0C0, 0xD0F0D0, 0xF0F0F0, 0xD8D8FF
        };
        private Dictionary<string, uint> m_colors = new Dictionary<string, uint>();

        public uint get_line_color(string value)
        {
            if (string.IsNullOrEmpty(value))
                return 0xFFFFFF;
            uint rgb;
            if (!m_colors.TryGetValue(value, out rgb))
            {
                rgb = s_palette[m_colors.Count % s_palette.Length];
                m_colors[value] = rgb;
            }
            return rgb;
        }

        public void reset_color_tables()
        {
            m_colors.Clear();
        }
    }
}
