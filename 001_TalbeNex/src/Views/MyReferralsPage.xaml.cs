/*
 * Code-behind for a Xamarin.Forms page whose layout is defined in compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TalbeNex.ViewModels;
using TalbeNex.Models.Session;

namespace TalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyReferralsPage : ContentPage
    {
        public MyReferralsPage()
        {
            // Builds the XAML-declared controls, so it must run before any of them are used.
            InitializeComponent();
        }
    }
}
