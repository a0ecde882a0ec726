// Stand-in for the Leadtools imaging toolkit: AnnPolylineEditDesigner.
namespace Leadtools.Annotations
{
    public class AnnPolylineEditDesigner : AnnEditDesigner { }
}
