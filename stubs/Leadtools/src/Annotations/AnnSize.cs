// Stand-in for the Leadtools imaging toolkit: AnnSize.
namespace Leadtools.Annotations
{
    public class AnnSize
    {
        public AnnSize(float width, float height, AnnUnit unit) { Width = width; Height = height; Unit = unit; }
        public float Width { get; set; }
        public float Height { get; set; }
        public AnnUnit Unit { get; set; }
    }
}
