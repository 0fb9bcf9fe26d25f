/*
 * Provides a tappable button view that takes its look from the app-wide "HorizontalButtonStyle"
 * resource. A tap plays a short scale pulse, then raises Clicked, then runs Command with
 * CommandParameter. Text reaches the XAML label through a property-changed callback, while
 * BackgroundColor and BorderColor are setter-only and paint named XAML elements directly.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;

namespace TalbeNex.CustomControl
{
    public partial class OkayButton : ContentView
    {
        public OkayButton()
        {
            InitializeComponent();
            // If the key is missing, style stays null and Style is set to null.
            Application.Current.Resources.TryGetValue("HorizontalButtonStyle", out object style);
            Style = (Style)style;
        }

        public event EventHandler Clicked;

        /// <summary>
        /// Both ScaleTo calls, about 200 ms in total, finish before Clicked fires and Command runs;
        /// CanExecute is not checked here.
        /// </summary>
        async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            await this.ScaleTo(1.03, 100);
            await this.ScaleTo(1, 100);
            Clicked?.Invoke(this, EventArgs.Empty);
            if (Command != null)
            {
                Command.Execute(CommandParameter);
            }
        }

        public static BindableProperty TextProperty =
         BindableProperty.Create("Text", typeof(string), typeof(OkayButton),
             propertyChanged: TextPropertyChanged);

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }


        /// <summary>
        /// This callback is the only path from Text to label.Text.
        /// </summary>
        private static void TextPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((OkayButton)bindable).label.Text = (string)newValue;
        }

        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(OkayButton), default(ICommand));
        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);

            set => SetValue(CommandProperty, value);
        }

        /// <summary>
        /// Checks CanExecute with a null parameter; the tap handler does not call it.
        /// </summary>
        public static void Execute(ICommand command)
        {
            if (command == null)
                return;

            if (command.CanExecute(null))
                command.Execute(null);
        }

        public static BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(OkayButton), default(Command));
        public object CommandParameter
        {
            get => GetValue(CommandParameterProperty);

            set => SetValue(CommandParameterProperty, value);
        }

        /// <summary>
        /// This hides the inherited BackgroundColor, so setting it colors buttonBackground and not
        /// the view itself.
        /// </summary>
        public Color BackgroundColor
        {
            set
            {
                buttonBackground.BackgroundColor = value;
            }
        }


        /// <summary>
        /// One value colors both the label text and the border.
        /// </summary>
        public Color BorderColor
        {
            set
            {
                label.TextColor = value;
                border.Border.Color = value;
            }
        }
    }
}
