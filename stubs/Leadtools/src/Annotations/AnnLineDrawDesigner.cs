// Stand-in for the Leadtools imaging toolkit: AnnLineDrawDesigner.
namespace Leadtools.Annotations
{
    public class AnnLineDrawDesigner : AnnDrawDesigner { }
}
