// Stand-in for FFImageLoading: the image service the app configures at start-up; it keeps the configuration.
using FFImageLoading.Config;

namespace FFImageLoading
{
    public class ImageService
    {
        public static ImageService Instance { get; } = new ImageService();

        public Configuration Config { get; private set; } = new Configuration();

        public void Initialize(Configuration configuration)
        {
            Config = configuration;
        }
    }
}
