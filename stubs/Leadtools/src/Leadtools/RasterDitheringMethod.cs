// Stand-in for the Leadtools imaging toolkit: RasterDitheringMethod.
namespace Leadtools
{
    public enum RasterDitheringMethod { None, FloydStein, Stucki }
}
