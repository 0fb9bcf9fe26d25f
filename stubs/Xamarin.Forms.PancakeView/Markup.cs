// Stand-in for Xamarin.Forms.PancakeView: the markup extensions that build a Border and a DropShadow in XAML.
using System;
using Xamarin.Forms.Xaml;

namespace Xamarin.Forms.PancakeView
{
    /// <summary>
    /// PancakeView's BorderMarkup also takes a dash pattern and drawing style; this one sets only
    /// colour and thickness.
    /// </summary>
    public class BorderMarkup : IMarkupExtension<Border>
    {
        public Color Color { get; set; }
        public int Thickness { get; set; }

        public Border ProvideValue(IServiceProvider serviceProvider)
        {
            return new Border { Color = Color, Thickness = Thickness };
        }

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider)
        {
            return ProvideValue(serviceProvider);
        }
    }

    public class ShadowMarkup : IMarkupExtension<DropShadow>
    {
        public Color Color { get; set; }
        public Point Offset { get; set; }

        public DropShadow ProvideValue(IServiceProvider serviceProvider)
        {
            return new DropShadow { Color = Color, Offset = Offset };
        }

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider)
        {
            return ProvideValue(serviceProvider);
        }
    }
}
