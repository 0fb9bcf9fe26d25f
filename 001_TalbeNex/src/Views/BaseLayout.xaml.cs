/*
 * Builds a shared page frame in code: a header with menu, logo and notification badge, a hidden
 * title row, a content slot, rotated points and redeem tabs, and a busy overlay. Colors and styles
 * come from application resources, and per-platform sizes from PlatformValue, whose Android value
 * comes first.
 */
using System.Collections.Generic;
using TalbeNex.CustomControl;
using TalbeNex.Effects;
using TalbeNex.Models;
using TalbeNex.Models.Session;
using TalbeNex.Resx;
using Xamarin.Forms;

namespace TalbeNex.Views
{
    public partial class BaseLayout : ContentView
    {
        /// <summary>
        /// The badge frame hides itself through a DataTrigger whenever its label's text equals "0".
        /// </summary>
        private void InitializeComponent()
        {
            var notificationTopFrameStyle = new Style(typeof(Frame));
            notificationTopFrameStyle.Setters.Add(new Setter { Property = Frame.CornerRadiusProperty, Value = 10f });
            notificationTopFrameStyle.Setters.Add(new Setter { Property = Frame.HasShadowProperty, Value = false });
            notificationTopFrameStyle.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.End });
            notificationTopFrameStyle.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Start });
            notificationTopFrameStyle.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 13d });
            notificationTopFrameStyle.Setters.Add(new Setter { Property = VisualElement.WidthRequestProperty, Value = 13d });
            notificationTopFrameStyle.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = AppResource("Secondary") });
            notificationTopFrameStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = PlatformValue(new Thickness(6, 6), new Thickness(6, 7)) });
            notificationTopFrameStyle.Setters.Add(new Setter { Property = Xamarin.Forms.Layout.PaddingProperty, Value = PlatformValue(new Thickness(2), new Thickness(3)) });

            var menuButtonStyle = new Style(typeof(ImageButton));
            menuButtonStyle.Setters.Add(new Setter { Property = ImageButton.SourceProperty, Value = ImageSource.FromFile("header_icon_menu.png") });
            menuButtonStyle.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.Transparent });
            menuButtonStyle.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Start });
            menuButtonStyle.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Center });
            menuButtonStyle.Setters.Add(new Setter { Property = ImageButton.PaddingProperty, Value = PlatformValue(new Thickness(10, 5), new Thickness(10, 0)) });

            var headerImageStyle = new Style(typeof(Image));
            headerImageStyle.Setters.Add(new Setter { Property = Image.SourceProperty, Value = ImageSource.FromFile("header_logo.png") });
            headerImageStyle.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Center });
            headerImageStyle.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Center });
            headerImageStyle.Setters.Add(new Setter { Property = Image.AspectProperty, Value = Aspect.AspectFill });
            headerImageStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = PlatformValue(new Thickness(10, 5), new Thickness(10, 0)) });

            var notificationButtonStyle = new Style(typeof(ImageButton));
            notificationButtonStyle.Setters.Add(new Setter { Property = ImageButton.SourceProperty, Value = ImageSource.FromFile("header_icon_push.png") });
            notificationButtonStyle.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.Transparent });
            notificationButtonStyle.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.End });
            notificationButtonStyle.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Center });
            notificationButtonStyle.Setters.Add(new Setter { Property = ImageButton.PaddingProperty, Value = PlatformValue(new Thickness(10, 5), new Thickness(10, 0)) });

            var resources = new ResourceDictionary();
            resources.Add("NotificationTopFrameStyle", notificationTopFrameStyle);
            resources.Add("MenuButtonStyle", menuButtonStyle);
            resources.Add("HeaderImage", headerImageStyle);
            resources.Add("NotificationButtonStyle", notificationButtonStyle);
            Resources = resources;

            var root = new Grid();
            root.Effects.Add(new SafeAreaPaddingEffect());

            var layout = new RelativeLayout();

            header = new Grid();
            header.RowSpacing = 0;
            RelativeLayout.SetWidthConstraint(header, Constraint.RelativeToParent(parent => parent.Width));
            header.BackgroundColor = Color.White;
            RelativeLayout.SetHeightConstraint(header, PlatformValue(
                Constraint.RelativeToParent(parent => parent.Height),
                Constraint.RelativeToParent(parent => parent.Height - 50)));
            header.RowDefinitions.Add(new RowDefinition { Height = new GridLength(5) });
            header.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            header.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });
            header.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            header.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var pleca = new Image { Source = ImageSource.FromFile("header_pleca.png"), Aspect = Aspect.AspectFill };
            header.Children.Add(pleca);

            var menuButton = new ImageButton();
            Grid.SetRow(menuButton, 1);
            menuButton.Style = menuButtonStyle;
            menuButton.SetBinding(ImageButton.CommandProperty, "MenuCommand");
            header.Children.Add(menuButton);

            var headerImage = new Image();
            Grid.SetRow(headerImage, 1);
            headerImage.Style = headerImageStyle;
            header.Children.Add(headerImage);

            var notificationButton = new ImageButton();
            Grid.SetRow(notificationButton, 1);
            notificationButton.Style = notificationButtonStyle;
            notificationButton.SetBinding(ImageButton.CommandProperty, "NotificationsCommand");
            header.Children.Add(notificationButton);

            notificationLabel = new Label();
            notificationLabel.SetBinding(Label.TextProperty, new Binding("NumberNotifications", source: NotificationsHolder.Shared));
            notificationLabel.Style = (Style)AppResource("NotificationLabelStyle");

            var notificationFrame = new Frame();
            Grid.SetRow(notificationFrame, 1);
            notificationFrame.Style = notificationTopFrameStyle;
            var notificationTap = new TapGestureRecognizer();
            notificationTap.SetBinding(TapGestureRecognizer.CommandProperty, "NotificationsCommand");
            notificationFrame.GestureRecognizers.Add(notificationTap);
            var noNotificationsTrigger = new DataTrigger(typeof(Frame))
            {
                Binding = new Binding("Text", source: notificationLabel),
                Value = "0"
            };
            noNotificationsTrigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = false });
            notificationFrame.Triggers.Add(noNotificationsTrigger);
            notificationFrame.Content = notificationLabel;
            header.Children.Add(notificationFrame);

            var separator = new BoxView();
            Grid.SetRow(separator, 2);
            separator.BackgroundColor = (Color)AppResource("GrayLight");
            header.Children.Add(separator);

            title = new Label();
            title.IsVisible = false;
            Grid.SetRow(title, 3);
            title.Margin = new Thickness(20, 5, 0, 0);
            title.HorizontalTextAlignment = TextAlignment.Start;
            title.Style = (Style)AppResource("HeadingPink1");
            var titleTap = new TapGestureRecognizer();
            titleTap.Tapped += TapGestureRecognizer_Tapped;
            title.GestureRecognizers.Add(titleTap);
            header.Children.Add(title);

            content = new ContentView();
            Grid.SetRow(content, 4);
            header.Children.Add(content);

            ((ICollection<View>)layout.Children).Add(header);

            pointsButton = new Xamarin.Forms.PancakeView.PancakeView();
            pointsButton.Rotation = -90;
            pointsButton.Padding = new Thickness(0);
            pointsButton.BackgroundColor = (Color)AppResource("Secondary");
            pointsButton.CornerRadius = new CornerRadius(8, 0, 0, 8);
            pointsButton.HeightRequest = 25;
            pointsButton.WidthRequest = 150;
            RelativeLayout.SetXConstraint(pointsButton, PlatformValue(
                Constraint.RelativeToParent(parent => parent.Width - 85),
                Constraint.RelativeToParent(parent => parent.Width - 80)));
            RelativeLayout.SetYConstraint(pointsButton, PlatformValue(
                Constraint.RelativeToParent(parent => parent.Height * 0.55 + 80),
                Constraint.RelativeToParent(parent => parent.Height * 0.6 + 80)));
            ((ICollection<View>)layout.Children).Add(pointsButton);

            pointsLabel = new Label();
            pointsLabel.VerticalOptions = LayoutOptions.End;
            pointsLabel.Rotation = -90;
            pointsLabel.HorizontalTextAlignment = TextAlignment.Center;
            pointsLabel.Style = (Style)AppResource("HeadingBlack3");
            pointsLabel.TextColor = Color.White;
            pointsLabel.SetBinding(Label.TextProperty, new Binding("Points", stringFormat: "{0:#,##0} PUNTOS", source: CustomerProfile.Instance));
            pointsLabel.HeightRequest = 25;
            pointsLabel.WidthRequest = 150;
            RelativeLayout.SetXConstraint(pointsLabel, PlatformValue(
                Constraint.RelativeToParent(parent => parent.Width - 85),
                Constraint.RelativeToParent(parent => parent.Width - 80)));
            RelativeLayout.SetYConstraint(pointsLabel, PlatformValue(
                Constraint.RelativeToParent(parent => parent.Height * 0.55 + 80),
                Constraint.RelativeToParent(parent => parent.Height * 0.6 + 80)));
            pointsLabel.Margin = PlatformValue(new Thickness(0, 0, 0, 10), new Thickness(0, 0, 0, 5));
            ((ICollection<View>)layout.Children).Add(pointsLabel);

            redeemButton = new Xamarin.Forms.PancakeView.PancakeView();
            redeemButton.Rotation = -90;
            redeemButton.Padding = new Thickness(0);
            redeemButton.BackgroundColor = (Color)AppResource("Third");
            redeemButton.CornerRadius = new CornerRadius(8, 0, 0, 8);
            redeemButton.HeightRequest = 25;
            redeemButton.WidthRequest = 110;
            RelativeLayout.SetXConstraint(redeemButton, PlatformValue(
                Constraint.RelativeToParent(parent => parent.Width - 65),
                Constraint.RelativeToParent(parent => parent.Width - 60)));
            RelativeLayout.SetYConstraint(redeemButton, PlatformValue(
                Constraint.RelativeToParent(parent => parent.Height * 0.55 - 55),
                Constraint.RelativeToParent(parent => parent.Height * 0.6 - 55)));
            ((ICollection<View>)layout.Children).Add(redeemButton);

            redeemButtonLabel = new Label();
            redeemButtonLabel.Rotation = -90;
            redeemButtonLabel.VerticalOptions = LayoutOptions.End;
            redeemButtonLabel.HorizontalTextAlignment = TextAlignment.Center;
            redeemButtonLabel.TextColor = Color.White;
            redeemButtonLabel.Style = (Style)AppResource("HeadingBlack3");
            redeemButtonLabel.Text = AppResources.DoRedeem;
            redeemButtonLabel.HeightRequest = 25;
            redeemButtonLabel.WidthRequest = 110;
            RelativeLayout.SetXConstraint(redeemButtonLabel, PlatformValue(
                Constraint.RelativeToParent(parent => parent.Width - 65),
                Constraint.RelativeToParent(parent => parent.Width - 60)));
            RelativeLayout.SetYConstraint(redeemButtonLabel, PlatformValue(
                Constraint.RelativeToParent(parent => parent.Height * 0.55 - 55),
                Constraint.RelativeToParent(parent => parent.Height * 0.6 - 55)));
            redeemButtonLabel.Margin = PlatformValue(new Thickness(0, 0, 0, 10), new Thickness(0, 0, 0, 5));
            var redeemTap = new TapGestureRecognizer();
            redeemTap.Tapped += RedeemTapGestureRecognizer_Tapped;
            redeemButtonLabel.GestureRecognizers.Add(redeemTap);
            ((ICollection<View>)layout.Children).Add(redeemButtonLabel);

            var activityIndicator = new CustomActivityIndicator();
            RelativeLayout.SetHeightConstraint(activityIndicator, Constraint.RelativeToParent(parent => parent.Height));
            RelativeLayout.SetWidthConstraint(activityIndicator, Constraint.RelativeToParent(parent => parent.Width));
            activityIndicator.SetBinding(VisualElement.IsVisibleProperty, "IsBusy");
            activityIndicator.SetBinding(CustomActivityIndicator.IsRunningProperty, "IsBusy");
            ((ICollection<View>)layout.Children).Add(activityIndicator);

            root.Children.Add(layout);
            Content = root;
        }

        private static object AppResource(string key)
        {
            // Throws KeyNotFoundException if the key is missing from the application resources.
            // TryGetValue also searches the dictionaries merged by Source; the indexer does not.
            return Application.Current.Resources.TryGetValue(key, out var value) ? value : throw new KeyNotFoundException(key);
        }

        private static T PlatformValue<T>(T android, T ios)
        {
            var onPlatform = new OnPlatform<T>();
            onPlatform.Platforms.Add(new On { Platform = new List<string> { Device.Android }, Value = android });
            onPlatform.Platforms.Add(new On { Platform = new List<string> { Device.iOS }, Value = ios });
            // The implicit conversion of OnPlatform to T picks the value for the running platform
            // when this returns.
            return onPlatform;
        }
    }
}
