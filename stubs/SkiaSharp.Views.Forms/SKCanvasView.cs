// Stand-in for SkiaSharp.Views.Forms: a canvas view with no renderer behind it, so it never paints.
using System;
using Xamarin.Forms;

namespace SkiaSharp.Views.Forms
{
    public class SKCanvasView : View
    {
#pragma warning disable CS0067 // raised by a platform renderer, and there is none here
        public event EventHandler<SKPaintSurfaceEventArgs> PaintSurface;
#pragma warning restore CS0067

        /// <summary>
        /// Would ask the renderer for a redraw; with no renderer there is nothing to draw on.
        /// </summary>
        public void InvalidateSurface()
        {
        }
    }

    public class SKPaintSurfaceEventArgs : EventArgs
    {
        public SKPaintSurfaceEventArgs(SKSurface surface, SKImageInfo info)
        {
            Surface = surface;
            Info = info;
        }

        public SKSurface Surface { get; }

        public SKImageInfo Info { get; }
    }
}
