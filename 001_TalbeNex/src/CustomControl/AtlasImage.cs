/*
 * Shows one horizontal band of a taller image through a frame that clips everything else.
 * ImageHeight sets the frame to one band's height, Quantity times ImageHeight sets the inner
 * image's height, and CurrentImage moves the image up so the chosen band sits in the frame. Each
 * property's change callback recomputes its part from the values already set. Source and
 * ImageWidth pass straight through to the image and the frame.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace TalbeNex.CustomControl
{
    [Preserve (AllMembers = true)]
    public class AtlasImage : Frame
    {
        /// <summary>
        /// Kept so the static change callbacks can reach the inner image through the bindable
        /// instance.
        /// </summary>
        private Image Image { get; set; }

        public AtlasImage()
        {

            Padding = new Thickness(0);
            // Without clipping, the bands above and below the current one would draw outside the
            // frame.
            IsClippedToBounds = true;
            BackgroundColor = Color.Transparent;
            Image image = new Image();
            // AspectFill fills the requested size, so the picture stretches to match the
            // band-stacked height.
            image.Aspect = Aspect.AspectFill;
            // The image starts with this source and keeps it until Source is set.
            image.Source = "image_test";
            Image = image;
            Content = image;
        }

        public static BindableProperty SourceProperty = BindableProperty.Create("Source", typeof(string), typeof(AtlasImage), null, BindingMode.OneWay, null, SourcePropertyChanged);
        public string Source
        {
            get { return (string)GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        private static void SourcePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (AtlasImage)bindable;
            // The string converts implicitly to an ImageSource, read as a file or resource name.
            control.Image.Source = (string)newValue;
        }

        public static BindableProperty ImageHeightProperty = BindableProperty.Create("ImageHeight", typeof(float), typeof(AtlasImage), null, BindingMode.OneWay, null, ImageHeightPropertyChanged);
        public float ImageHeight
        {
            get { return (float)GetValue(ImageHeightProperty); }
            set { SetValue(ImageHeightProperty, value); }
        }

        private static void ImageHeightPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (AtlasImage)bindable;
            // The frame is one band tall, while the image is Quantity bands tall, e.g. 3 × 40 =
            // 120.
            control.HeightRequest = (float)newValue;
            control.Image.HeightRequest = control.Quantity * (float)newValue;
        }


        public static BindableProperty ImageWidthProperty = BindableProperty.Create("ImageWidth", typeof(float), typeof(AtlasImage), null, BindingMode.OneWay, null, ImageWidthPropertyChanged);
        public float ImageWidth
        {
            get { return (float)GetValue(ImageWidthProperty); }
            set { SetValue(ImageWidthProperty, value); }
        }

        private static void ImageWidthPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (AtlasImage)bindable;
            // Only the frame gets this width; the image fills the frame horizontally.
            control.WidthRequest = (float)newValue;
        }

        public static BindableProperty CurrentImageProperty = BindableProperty.Create("CurrentImage", typeof(short), typeof(AtlasImage), null, BindingMode.OneWay, null, CurrentImagePropertyChanged);
        public short CurrentImage
        {
            get { return (short)GetValue(CurrentImageProperty); }
            set { SetValue(CurrentImageProperty, value); }
        }


        private static void CurrentImagePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (AtlasImage)bindable;
            // Offset is index times band height, upwards, e.g. 2 × 40 = -80. ImageHeight is read at
            // change time, so set it before CurrentImage.
            control.Image.TranslationY = -(short)newValue * control.ImageHeight;
        }

        /// <summary>
        /// Number of bands in the image; the image is made that many bands tall, whichever of
        /// Quantity and ImageHeight is set first.
        /// </summary>
        public static BindableProperty QuantityProperty = BindableProperty.Create("Quantity", typeof(int), typeof(AtlasImage), 1, BindingMode.OneWay, null, QuantityPropertyChanged);
        public int Quantity
        {
            get { return (int)GetValue(QuantityProperty); }
            set { SetValue(QuantityProperty, value); }
        }

        private static void QuantityPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (AtlasImage)bindable;
            // Uses the current ImageHeight, e.g. Quantity 4 with ImageHeight 40 gives 160.
            control.Image.HeightRequest = (int)newValue * control.ImageHeight;
        }


    }
}
