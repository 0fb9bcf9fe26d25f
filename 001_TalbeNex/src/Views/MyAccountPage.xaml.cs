/*
 * Code-behind for an account page whose layout comes from compiled XAML; it adds no logic of its
 * own.
 */
using TalbeNex.CustomControl;
using TalbeNex.ViewModels;
using TalbeNex.Resx;
using Xamarin.Forms;

using Xamarin.Forms.Xaml;
using TalbeNex.Models.Session;

namespace TalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyAccountPage : ContentPage
    {
       
        public MyAccountPage()
        {
            // Builds the XAML-declared controls, so named elements exist only after this call.
            InitializeComponent();
        }
    }
}
