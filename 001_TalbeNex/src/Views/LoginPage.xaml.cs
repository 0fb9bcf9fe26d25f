/*
 * Page code-behind whose layout is defined in XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : ContentPage
    {
        public LoginPage()
        {
            // Creates the XAML-declared controls; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
