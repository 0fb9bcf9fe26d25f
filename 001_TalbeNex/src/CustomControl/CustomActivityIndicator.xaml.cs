/*
 * Draws a spinning loading indicator with SkiaSharp: two opposite outer arcs and two faster
 * opposite inner arcs on a canvas placed inside the XAML content. A repeating 16 ms timer advances
 * the four start angles and invalidates the canvas, and the paint handler redraws the arcs at
 * those angles. The timer keeps itself alive by returning the current IsRunning value. Once the
 * timer stops, the ticking flag lets the IsRunning change handler start a fresh timer without
 * running two at once.
 */
using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalbeNex.CustomControl
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomActivityIndicator : ContentView
    {



        /// <summary>
        /// IsRunning starts or stops the stopwatch, and the timer and redraws run only while it is
        /// true.
        /// </summary>
        public static BindableProperty IsRunningProperty = BindableProperty.Create(propertyName: nameof(ActivityIndicator.IsRunning), returnType: typeof(bool), declaringType: typeof(ActivityIndicator), defaultValue: null, defaultBindingMode: BindingMode.TwoWay, propertyChanged: IsRunningPropertyChanged);
        private Stopwatch stopwatch = new Stopwatch();
        private SKCanvasView canvas;
        // True from a timer's start until the tick that finds IsRunning false and ends it.
        private bool ticking = true;

        /// <summary>
        /// Builds the canvas and starts the first timer. The ticking flag starts true to match that
        /// timer, so if IsRunning is false, the first tick ends the timer and clears the flag.
        /// </summary>
        public CustomActivityIndicator()
        {
            InitializeComponent();

            // Create the SkiaSharp drawing surface.
            canvas = new SKCanvasView();

            // Attach the PaintSurface event handler.
            canvas.PaintSurface += OnCanvasViewPaintSurface;

            indicatorContent.Content = canvas;

            // Returning true from the callback keeps this 16 ms timer repeating while IsRunning is
            // true, giving roughly sixty redraws a second.
            Device.StartTimer(TimeSpan.FromMilliseconds(16), OnTimerClik);

        }

        public bool IsRunning
        {
            get { return (bool)this.GetValue(IsRunningProperty); }
            set { this.SetValue(IsRunningProperty, value); }
        }

        static void IsRunningPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (CustomActivityIndicator)bindable;
            if ((bool)newValue)
            {
                control.stopwatch.Start();

                // A new timer starts only when none is alive, because two timers would each add to
                // the angles and double the spin speed.
                if (!control.ticking)
                {
                    control.ticking = true;
                    Device.StartTimer(TimeSpan.FromMilliseconds(16), control.OnTimerClik);
                }
            }
            else
            {
                control.stopwatch.Stop();
            }

        }

        /// <summary>
        /// Start angles are in degrees, and each pair is 180 apart so its two arcs sit opposite
        /// each other. Every arc sweeps 80 degrees.
        /// </summary>
        float OvalStartAngle = 90;
        float SecondOvalStartAngle = 270;
        float OvalSweepAngle = 80;
        float InnerOvalStartAngle = 90;
        float InnerSecondOvalStartAngle = 270;
        float InnerOvalSweepAngle = 80;

        public bool OnTimerClik()
        {
            OvalStartAngle = OvalStartAngle + 2;
            SecondOvalStartAngle = SecondOvalStartAngle + 2;
            // Inner arcs advance 8 degrees per tick against 2 for the outer ones, so at about 60
            // ticks a second they turn roughly 480 versus 120 degrees per second.
            InnerOvalStartAngle = InnerOvalStartAngle + 8;
            InnerSecondOvalStartAngle = InnerSecondOvalStartAngle + 8;

            canvas.InvalidateSurface();

            // Stores IsRunning in ticking and returns it, so false ends this timer and marks that
            // the next start needs a new one.
            return ticking = IsRunning;
        }



        SKPaint firstArcPaint = new SKPaint
        {
            Style = SKPaintStyle.Stroke,
            Color = SKColor.FromHsl(293, 44, 47),
            StrokeWidth = 15,
            IsAntialias = true,
            StrokeCap = SKStrokeCap.Round
        };

        SKPaint secondArcPaint = new SKPaint
        {
            Style = SKPaintStyle.Stroke,
            Color = SKColor.FromHsl(294, 44, 75),
            StrokeWidth = 15,
            IsAntialias = true,
            StrokeCap = SKStrokeCap.Round
        };



        public Color LoadingColor
        {
            get { return (Color)this.GetValue(LoadingColorProperty); }
            set { this.SetValue(LoadingColorProperty, value); }
        }

        public static BindableProperty LoadingColorProperty = BindableProperty.Create(propertyName: nameof(LoadingColor), returnType: typeof(Color), declaringType: typeof(CustomActivityIndicator), defaultValue: null, defaultBindingMode: BindingMode.TwoWay, propertyChanged: LoadingColorPropertyChanged);

        static void LoadingColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is CustomActivityIndicator == false)
                return;
            var item = (CustomActivityIndicator)bindable;
            // Only the background element's colour changes; the arc paints keep their fixed HSL
            // colours.
            item.background.BackgroundColor = (Color)newValue;
        }


        public void OnCanvasViewPaintSurface(object sender, SKPaintSurfaceEventArgs args)
        {
            // Get the drawing canvas.
            SKImageInfo info = args.Info;
            SKCanvas canvas = args.Surface.Canvas;
            // Clearing each frame removes the arcs drawn at the previous angles.
            canvas.Clear();

            int selfWidth = 500;
            int selfHeight = 500;

            // Centres a 500-unit box on the canvas; the integer division happens before the result
            // becomes a float.
            float left = (info.Width - selfWidth) / 2;
            float right = left;
            float top = (info.Height - selfHeight) / 2;
            float bottom = top;

            // The 150 and 200 insets leave squares 200 and 100 units wide whatever the canvas
            // size. For example, an 800 by 800 canvas gives left 150, an outer rectangle from 300
            // to 500 and an inner one from 350 to 450, both centred at 400.
            SKRect rectangle = new SKRect(left + 150, top + 150, info.Width - right - 150, info.Height - bottom - 150);
            SKRect innerRectangle = new SKRect(left + 200, top + 200, info.Width - right - 200, info.Height - bottom - 200);

            using (SKPath path = new SKPath())
            {
                path.AddArc(rectangle, OvalStartAngle, OvalSweepAngle);
                canvas.DrawPath(path, firstArcPaint);
            }
            using (SKPath path = new SKPath())
            {
                path.AddArc(rectangle, SecondOvalStartAngle, OvalSweepAngle);
                canvas.DrawPath(path, firstArcPaint);
            }
            using (SKPath path = new SKPath())
            {
                path.AddArc(innerRectangle, InnerOvalStartAngle, InnerOvalSweepAngle);
                canvas.DrawPath(path, secondArcPaint);
            }
            using (SKPath path = new SKPath())
            {
                path.AddArc(innerRectangle, InnerSecondOvalStartAngle, InnerOvalSweepAngle);
                canvas.DrawPath(path, secondArcPaint);

            }
        }
    }
}
