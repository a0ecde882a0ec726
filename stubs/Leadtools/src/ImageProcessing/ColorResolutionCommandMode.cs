// Stand-in for the Leadtools imaging toolkit: ColorResolutionCommandMode.
namespace Leadtools.ImageProcessing
{
    public enum ColorResolutionCommandMode { InPlace, CreateDestinationImage }
}
