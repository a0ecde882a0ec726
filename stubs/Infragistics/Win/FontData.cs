// Stand-in for the Infragistics controls (Infragistics.Win): font settings of an appearance (only those set win over the control's font).
namespace Infragistics.Win
{
    public class FontData
    {
        /// <summary>Font size in points; 0 keeps the control's size.</summary>
        public float SizeInPoints { get; set; }
        public DefaultableBoolean Bold { get; set; }
    }
}
