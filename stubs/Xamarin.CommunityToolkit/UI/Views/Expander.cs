// Stand-in for Xamarin.CommunityToolkit: an Expander that shows its Header and, while expanded, its Content.
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.UI.Views
{
    /// <summary>
    /// Tapping the header flips IsExpanded. There is no animation here, so the easings are only kept.
    /// </summary>
    public class Expander : ContentView
    {
        public static readonly BindableProperty HeaderProperty =
            BindableProperty.Create(nameof(Header), typeof(View), typeof(Expander), null);

        public static readonly BindableProperty IsExpandedProperty =
            BindableProperty.Create(nameof(IsExpanded), typeof(bool), typeof(Expander), false, BindingMode.TwoWay);

        public static readonly BindableProperty ExpandAnimationEasingProperty =
            BindableProperty.Create(nameof(ExpandAnimationEasing), typeof(Easing), typeof(Expander), null);

        public static readonly BindableProperty CollapseAnimationEasingProperty =
            BindableProperty.Create(nameof(CollapseAnimationEasing), typeof(Easing), typeof(Expander), null);

        public Expander()
        {
            ControlTemplate = new ControlTemplate(() =>
            {
                // A template's views do not inherit the binding context, so the header is given it.
                var header = new ContentView();
                header.SetBinding(BindingContextProperty, new Binding(nameof(BindingContext), source: RelativeBindingSource.TemplatedParent));
                header.SetBinding(ContentView.ContentProperty, new Binding(nameof(Header), source: RelativeBindingSource.TemplatedParent));
                // This tap only flips IsExpanded; the toolkit's Expander also raises Tapped and
                // runs its Command, which this stub lacks.
                header.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => IsExpanded = !IsExpanded) });

                var content = new ContentPresenter();
                content.SetBinding(IsVisibleProperty, new Binding(nameof(IsExpanded), source: RelativeBindingSource.TemplatedParent));

                return new StackLayout { Spacing = 0, Children = { header, content } };
            });
        }

        public View Header
        {
            get { return (View)GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
        }

        public bool IsExpanded
        {
            get { return (bool)GetValue(IsExpandedProperty); }
            set { SetValue(IsExpandedProperty, value); }
        }

        public Easing ExpandAnimationEasing
        {
            get { return (Easing)GetValue(ExpandAnimationEasingProperty); }
            set { SetValue(ExpandAnimationEasingProperty, value); }
        }

        public Easing CollapseAnimationEasing
        {
            get { return (Easing)GetValue(CollapseAnimationEasingProperty); }
            set { SetValue(CollapseAnimationEasingProperty, value); }
        }
    }
}
