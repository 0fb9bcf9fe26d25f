using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace TalbeNex.CustomControl
{
    /// <summary>
    /// Shows one horizontal band of a tall image, like a sprite sheet, by sliding the image inside
    /// a clipped frame.
    /// </summary>
    [Preserve (AllMembers = true)]
    public class MapImage : Frame
    {
        private Image Image { get; set; }

        public MapImage()
        {

            Padding = new Thickness(0);
            // Clipping hides the parts of the image shifted outside the frame.
            IsClippedToBounds = true;
            BackgroundColor = Color.Transparent;
            Image image = new Image();
            image.Aspect = Aspect.AspectFill;
            // Placeholder source until Source is bound.
            image.Source = "image_test";
            Image = image;
            Content = image;
        }

        public static BindableProperty SourceProperty = BindableProperty.Create("Source", typeof(string), typeof(MapImage), null, BindingMode.OneWay, null, SourcePropertyChanged);
        public string Source
        {
            get { return (string)GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        private static void SourcePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (MapImage)bindable;
            control.Image.Source = (string)newValue;
        }

        /// <summary>
        /// Default null for a float property; set ImageHeight explicitly before relying on it.
        /// </summary>
        public static BindableProperty ImageHeightProperty = BindableProperty.Create("ImageHeight", typeof(float), typeof(MapImage), null, BindingMode.OneWay, null, ImageHeightPropertyChanged);
        public float ImageHeight
        {
            get { return (float)GetValue(ImageHeightProperty); }
            set { SetValue(ImageHeightProperty, value); }
        }

        private static void ImageHeightPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (MapImage)bindable;
            // Frame height equals one band, so exactly one section is visible.
            control.HeightRequest = (float)newValue;
        }


        public static BindableProperty ImageWidthProperty = BindableProperty.Create("ImageWidth", typeof(float), typeof(MapImage), null, BindingMode.OneWay, null, ImageWidthPropertyChanged);
        public float ImageWidth
        {
            get { return (float)GetValue(ImageWidthProperty); }
            set { SetValue(ImageWidthProperty, value); }
        }

        private static void ImageWidthPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (MapImage)bindable;
            control.WidthRequest = (float)newValue;
        }

        /// <summary>
        /// Index of the band to show.
        /// </summary>
        public static BindableProperty CurrentImageProperty = BindableProperty.Create("CurrentImage", typeof(short), typeof(MapImage), null, BindingMode.OneWay, null, CurrentImagePropertyChanged);
        public short CurrentImage
        {
            get { return (short)GetValue(CurrentImageProperty); }
            set { SetValue(CurrentImageProperty, value); }
        }


        private static void CurrentImagePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (MapImage)bindable;
            // Offset is index times band height, e.g. 2 × 40 = 80. ImageHeight is read at change
            // time, so set it before CurrentImage.
            control.Image.TranslationY = (short)newValue * control.ImageHeight;
        }


    }
}
