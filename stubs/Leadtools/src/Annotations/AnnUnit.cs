// Stand-in for the Leadtools imaging toolkit: AnnUnit.
namespace Leadtools.Annotations
{
    public enum AnnUnit { Pixel, Point, Inch, Millimeter, Display }
}
