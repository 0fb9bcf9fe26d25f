// Stand-in for FFImageLoading: the settings given to ImageService.Initialize.
namespace FFImageLoading.Config
{
    public class Configuration
    {
        public bool ExifOrientationEnabled { get; set; }
        public bool ParallelPerformerHandlers { get; set; }
    }
}
