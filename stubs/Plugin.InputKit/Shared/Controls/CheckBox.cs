// Stand-in for Plugin.InputKit: a check box drawn with a Frame and Labels; a tap flips IsChecked and runs CheckChangedCommand.
using System.Windows.Input;
using Xamarin.Forms;

namespace Plugin.InputKit.Shared.Controls
{
    public class CheckBox : StackLayout
    {
        /// <summary>
        /// Only Material is defined here, while InputKit offers several check types; TypeProperty
        /// also has no change handler, so Type never changes how the box is drawn.
        /// </summary>
        public enum CheckType
        {
            Material
        }

        public static readonly BindableProperty IsCheckedProperty =
            BindableProperty.Create(nameof(IsChecked), typeof(bool), typeof(CheckBox), false, BindingMode.TwoWay, propertyChanged: Refresh);

        public static readonly BindableProperty CheckChangedCommandProperty =
            BindableProperty.Create(nameof(CheckChangedCommand), typeof(ICommand), typeof(CheckBox), null);

        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(CheckBox), null, propertyChanged: Refresh);

        public static readonly BindableProperty TextColorProperty =
            BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(CheckBox), Color.Default, propertyChanged: Refresh);

        public static readonly BindableProperty ColorProperty =
            BindableProperty.Create(nameof(Color), typeof(Color), typeof(CheckBox), Color.Accent, propertyChanged: Refresh);

        public static readonly BindableProperty IconColorProperty =
            BindableProperty.Create(nameof(IconColor), typeof(Color), typeof(CheckBox), Color.White, propertyChanged: Refresh);

        public static readonly BindableProperty CornerRadiusProperty =
            BindableProperty.Create(nameof(CornerRadius), typeof(float), typeof(CheckBox), 0f, propertyChanged: Refresh);

        public static readonly BindableProperty BoxSizeRequestProperty =
            BindableProperty.Create(nameof(BoxSizeRequest), typeof(double), typeof(CheckBox), 24d, propertyChanged: Refresh);

        public static readonly BindableProperty TypeProperty =
            BindableProperty.Create(nameof(Type), typeof(CheckType), typeof(CheckBox), CheckType.Material);

        readonly Label icon = new Label { Text = "✓", HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center };
        readonly Frame box;
        readonly Label label = new Label { VerticalTextAlignment = TextAlignment.Center };

        public CheckBox()
        {
            box = new Frame { Padding = 0, HasShadow = false, Content = icon };
            Orientation = StackOrientation.Horizontal;
            Children.Add(box);
            Children.Add(label);
            GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(Toggle) });
            Refresh(this, null, null);
        }

        public bool IsChecked
        {
            get { return (bool)GetValue(IsCheckedProperty); }
            set { SetValue(IsCheckedProperty, value); }
        }

        public ICommand CheckChangedCommand
        {
            get { return (ICommand)GetValue(CheckChangedCommandProperty); }
            set { SetValue(CheckChangedCommandProperty, value); }
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public Color TextColor
        {
            get { return (Color)GetValue(TextColorProperty); }
            set { SetValue(TextColorProperty, value); }
        }

        public Color Color
        {
            get { return (Color)GetValue(ColorProperty); }
            set { SetValue(ColorProperty, value); }
        }

        public Color IconColor
        {
            get { return (Color)GetValue(IconColorProperty); }
            set { SetValue(IconColorProperty, value); }
        }

        public float CornerRadius
        {
            get { return (float)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }

        public double BoxSizeRequest
        {
            get { return (double)GetValue(BoxSizeRequestProperty); }
            set { SetValue(BoxSizeRequestProperty, value); }
        }

        public CheckType Type
        {
            get { return (CheckType)GetValue(TypeProperty); }
            set { SetValue(TypeProperty, value); }
        }

        /// <summary>
        /// What a user's tap does: flips IsChecked (pushed to its binding first) and then runs
        /// CheckChangedCommand. Setting IsChecked from code or a binding runs no command.
        /// </summary>
        public void Toggle()
        {
            // No CheckChanged event is raised here, though InputKit's CheckBox has one; the
            // command is the only report of the tap.
            IsChecked = !IsChecked;
            if (CheckChangedCommand?.CanExecute(null) == true)
                CheckChangedCommand.Execute(null);
        }

        static void Refresh(BindableObject bindable, object oldValue, object newValue)
        {
            var checkBox = (CheckBox)bindable;
            checkBox.box.WidthRequest = checkBox.box.HeightRequest = checkBox.BoxSizeRequest;
            checkBox.box.CornerRadius = checkBox.CornerRadius;
            checkBox.box.BorderColor = checkBox.Color;
            checkBox.box.BackgroundColor = checkBox.IsChecked ? checkBox.Color : Color.Transparent;
            checkBox.icon.TextColor = checkBox.IconColor;
            checkBox.icon.IsVisible = checkBox.IsChecked;
            checkBox.label.Text = checkBox.Text;
            checkBox.label.TextColor = checkBox.TextColor;
        }
    }
}
