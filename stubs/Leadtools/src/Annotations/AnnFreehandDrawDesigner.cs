// Stand-in for the Leadtools imaging toolkit: AnnFreehandDrawDesigner.
namespace Leadtools.Annotations
{
    public class AnnFreehandDrawDesigner : AnnDrawDesigner { }
}
