// Stand-in for the Leadtools imaging toolkit: AnnRectangleDrawDesigner.
namespace Leadtools.Annotations
{
    public class AnnRectangleDrawDesigner : AnnDrawDesigner { }
}
