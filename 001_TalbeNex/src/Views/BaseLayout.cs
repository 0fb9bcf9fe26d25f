/*
 * Shared header frame that pages wrap their content in. Its bindable properties push each new
 * value straight into the named header controls, and the body view is hosted in an inner
 * ContentView. A tap on the title runs the binding context's back command only when ActiveBack is
 * set. The redeem tab navigates through Shell to the prize catalogue.
 */
using System;
using TalbeNex.ViewModels;
using Xamarin.Forms;

namespace TalbeNex.Views
{
    /// <summary>
    /// Shared page header (menu, logo, notifications, points and redeem tabs) with the page body
    /// placed below the title.
    /// </summary>
    public partial class BaseLayout : ContentView
    {
        /// <summary>
        /// These are the header parts the property callbacks write to. Each callback dereferences
        /// its field, so the field must be assigned before that property changes.
        /// </summary>
        Grid header;
        Label notificationLabel;
        Label title;
        ContentView content;
        Xamarin.Forms.PancakeView.PancakeView pointsButton;
        Label pointsLabel;
        Xamarin.Forms.PancakeView.PancakeView redeemButton;
        Label redeemButtonLabel;

        public BaseLayout()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A null or empty title hides the label instead of leaving an empty row. For example,
        /// "Points" shows the label and "" hides it.
        /// </summary>
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(BaseLayout), null,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                var layout = (BaseLayout)bindable;
                layout.title.Text = (string)newValue;
                layout.title.IsVisible = !string.IsNullOrEmpty((string)newValue);
            });
        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        /// <summary>
        /// Whatever view is set becomes the inner ContentView's content, and null empties it.
        /// </summary>
        public static readonly BindableProperty BodyProperty = BindableProperty.Create(nameof(Body), typeof(View), typeof(BaseLayout), null,
            propertyChanged: (bindable, oldValue, newValue) => ((BaseLayout)bindable).content.Content = (View)newValue);
        public View Body
        {
            get => (View)GetValue(BodyProperty);
            set => SetValue(BodyProperty, value);
        }

        /// <summary>
        /// The default is true, and a callback runs only when the value changes. So the header's
        /// initial visibility stays as laid out until this is set to false.
        /// </summary>
        public static readonly BindableProperty ShowRedeemButtonProperty = BindableProperty.Create(nameof(ShowRedeemButton), typeof(bool), typeof(BaseLayout), true,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                var layout = (BaseLayout)bindable;
                layout.redeemButton.IsVisible = (bool)newValue;
                layout.redeemButtonLabel.IsVisible = (bool)newValue;
            });
        public bool ShowRedeemButton
        {
            get => (bool)GetValue(ShowRedeemButtonProperty);
            set => SetValue(ShowRedeemButtonProperty, value);
        }

        /// <summary>
        /// This works the same way as ShowRedeemButton, but for the points button and its label.
        /// </summary>
        public static readonly BindableProperty ShowPointsProperty = BindableProperty.Create(nameof(ShowPoints), typeof(bool), typeof(BaseLayout), true,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                var layout = (BaseLayout)bindable;
                layout.pointsButton.IsVisible = (bool)newValue;
                layout.pointsLabel.IsVisible = (bool)newValue;
            });
        public bool ShowPoints
        {
            get => (bool)GetValue(ShowPointsProperty);
            set => SetValue(ShowPointsProperty, value);
        }

        /// <summary>
        /// When true, tapping the title goes back one page (the title then reads "&lt; Regresar").
        /// </summary>
        public static readonly BindableProperty ActiveBackProperty = BindableProperty.Create(nameof(ActiveBack), typeof(bool), typeof(BaseLayout), false);
        public bool ActiveBack
        {
            get => (bool)GetValue(ActiveBackProperty);
            set => SetValue(ActiveBackProperty, value);
        }

        /// <summary>
        /// Without ActiveBack a tap does nothing. A binding context that is not a BaseViewModel is
        /// also ignored.
        /// </summary>
        void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            if (ActiveBack)
                (BindingContext as BaseViewModel)?.BackShellCommand.Execute(null);
        }

        /// <summary>
        /// The redeem tab opens the prize catalogue, where redeeming starts.
        /// </summary>
        async void RedeemTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // The // prefix makes this an absolute Shell route, which replaces the current
            // navigation stack instead of pushing onto it.
            await Shell.Current.GoToAsync("//PrizesCatalogPage");
        }
    }
}
