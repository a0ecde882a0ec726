// Stand-in for the Leadtools imaging toolkit: AnnGroupEditDesigner.
namespace Leadtools.Annotations
{
    public class AnnGroupEditDesigner : AnnEditDesigner { }
}
