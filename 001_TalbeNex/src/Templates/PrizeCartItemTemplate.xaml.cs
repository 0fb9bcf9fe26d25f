/*
 * Code-behind for a reusable Xamarin.Forms view whose layout is compiled from XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalbeNex.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PrizeCartItemTemplate : ContentView
    {
        public PrizeCartItemTemplate()
        {
            // Builds the XAML-defined children; named elements are null until this runs.
            InitializeComponent();
        }
    }
}
