// Stand-in for the third-party Zalvevik core library: the text forms in which the vendor's items write their values
// to XML and read them back (colours, dates, fonts, enums, time spans).
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Xml;

namespace Zalvevik.Conversion
{
    public class zalvevikConvert
    {
        /// <summary>A named colour by its name, any other as "A,R,G,B"; Color.Empty as "".</summary>
        public static string ColorToString(Color clr)
        {
            if (clr.IsEmpty) return string.Empty;
            if (clr.IsNamedColor) return clr.Name;
            return string.Format(CultureInfo.InvariantCulture, "{0},{1},{2},{3}", clr.A, clr.R, clr.G, clr.B);
        }

        /// <summary>Reads what ColorToString writes: a colour name, "R,G,B" or "A,R,G,B".</summary>
        public static Color StringToColor(string str)
        {
            if (str == null || str.Trim().Length == 0) return Color.Empty;
            string[] parts = str.Split(',');
            if (parts.Length == 3 || parts.Length == 4)
            {
                int[] n = new int[parts.Length];
                for (int i = 0; i < parts.Length; i++)
                    n[i] = int.Parse(parts[i].Trim(), CultureInfo.InvariantCulture);
                return parts.Length == 3 ? Color.FromArgb(n[0], n[1], n[2]) : Color.FromArgb(n[0], n[1], n[2], n[3]);
            }
            return Color.FromName(str.Trim());
        }

        /// <summary>A date as nested elements (Year … Second), so that XMLToDate can read the element's children.</summary>
        public static string DateToXML(DateTime dt)
        {
            return "<Year>" + dt.Year + "</Year><Month>" + dt.Month + "</Month><Day>" + dt.Day + "</Day>"
                + "<Hour>" + dt.Hour + "</Hour><Minute>" + dt.Minute + "</Minute><Second>" + dt.Second + "</Second>";
        }

        /// <summary>Reads the child elements that DateToXML writes; missing parts count as their lowest value.</summary>
        public static DateTime XMLToDate(XmlNodeList xmlNodes)
        {
            int year = 1, month = 1, day = 1, hour = 0, minute = 0, second = 0;
            foreach (XmlNode node in xmlNodes)
            {
                int value;
                if (!int.TryParse(node.InnerText.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out value)) continue;
                switch (node.Name.ToUpperInvariant())
                {
                    case "YEAR": year = value; break;
                    case "MONTH": month = value; break;
                    case "DAY": day = value; break;
                    case "HOUR": hour = value; break;
                    case "MINUTE": minute = value; break;
                    case "SECOND": second = value; break;
                }
            }
            return new DateTime(year, month, day, hour, minute, second);
        }

        /// <summary>A font in the invariant form of the framework's FontConverter ("Arial, 8.25pt, style=Bold").</summary>
        public static string FontToString(Font fnt)
        {
            if (fnt == null) return string.Empty;
            return TypeDescriptor.GetConverter(typeof(Font)).ConvertToInvariantString(fnt);
        }

        public static Font StringToFont(string str)
        {
            if (str == null || str.Trim().Length == 0) return null;
            return (Font)TypeDescriptor.GetConverter(typeof(Font)).ConvertFromInvariantString(str);
        }

        public static enumBorderType StringToBorder(string str)
        {
            return ParseEnum(str, enumBorderType.zalvevikBorderDefault);
        }

        public static enumFillType StringToFillType(string str)
        {
            return ParseEnum(str, enumFillType.zalvevikFillDefault);
        }

        public static HatchStyle StringToHatchStyle(string str)
        {
            return ParseEnum(str, HatchStyle.Cross);
        }

        /// <summary>Reads TimeSpan.ToString() ("[-][d.]hh:mm:ss[.fffffff]"); anything else is zero.</summary>
        public static TimeSpan StringToTimeSpan(string str)
        {
            TimeSpan ts;
            return TimeSpan.TryParse((str ?? string.Empty).Trim(), CultureInfo.InvariantCulture, out ts) ? ts : TimeSpan.Zero;
        }

        private static T ParseEnum<T>(string str, T fallback) where T : struct
        {
            T value;
            return Enum.TryParse((str ?? string.Empty).Trim(), true, out value) ? value : fallback;
        }
    }
}
