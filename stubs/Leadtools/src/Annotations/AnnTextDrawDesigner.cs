// Stand-in for the Leadtools imaging toolkit: AnnTextDrawDesigner.
namespace Leadtools.Annotations
{
    public class AnnTextDrawDesigner : AnnDrawDesigner { }
}
