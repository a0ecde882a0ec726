// Stand-in for the Leadtools imaging toolkit: AnnRectangleEditDesigner.
namespace Leadtools.Annotations
{
    public class AnnRectangleEditDesigner : AnnEditDesigner { }
}
