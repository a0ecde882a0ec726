// Stand-in for the third-party Skybound.VisualStyles library: which controls a VisualStyleFilter draws with visual styles.
namespace Skybound.VisualStyles
{
    public enum VisualStyleEnhanced { None, TextControl, Default }
}
