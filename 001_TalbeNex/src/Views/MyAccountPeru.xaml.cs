/*
 * Code-behind for a Xamarin.Forms page whose layout is declared in XAML compiled at build time.
 */
using TalbeNex.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyAccountPeru : ContentPage
    {
        public MyAccountPeru()
        {
            // Builds the XAML-declared elements, and named controls stay null until this runs.
            InitializeComponent();
        }
    }
}
