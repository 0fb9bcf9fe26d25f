// Stand-in for Xamarin.Forms.PancakeView: a ContentView that carries corner radius, border and shadow for a renderer.
namespace Xamarin.Forms.PancakeView
{
    public class PancakeView : ContentView
    {
        public static readonly BindableProperty CornerRadiusProperty =
            BindableProperty.Create(nameof(CornerRadius), typeof(CornerRadius), typeof(PancakeView), default(CornerRadius));

        public static readonly BindableProperty BorderProperty =
            BindableProperty.Create(nameof(Border), typeof(Border), typeof(PancakeView), null);

        public static readonly BindableProperty ShadowProperty =
            BindableProperty.Create(nameof(Shadow), typeof(DropShadow), typeof(PancakeView), null);

        public CornerRadius CornerRadius
        {
            get { return (CornerRadius)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }

        public Border Border
        {
            get { return (Border)GetValue(BorderProperty); }
            set { SetValue(BorderProperty, value); }
        }

        public DropShadow Shadow
        {
            get { return (DropShadow)GetValue(ShadowProperty); }
            set { SetValue(ShadowProperty, value); }
        }
    }

    public class Border
    {
        public Color Color { get; set; }
        public int Thickness { get; set; }

        /// <summary>
        /// A bare colour, as in Border="{StaticResource Primary}", gives a one-unit border.
        /// </summary>
        public static implicit operator Border(Color color)
        {
            return new Border { Color = color, Thickness = 1 };
        }
    }

    /// <summary>
    /// PancakeView's DropShadow also has BlurRadius and Opacity; this one keeps only colour and
    /// offset, and nothing here draws it.
    /// </summary>
    public class DropShadow
    {
        public Color Color { get; set; }
        public Point Offset { get; set; }
    }
}
