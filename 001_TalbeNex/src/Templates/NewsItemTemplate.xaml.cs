/*
 * Code-behind for a ContentView whose layout comes from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TalbeNex.ViewModels;

namespace TalbeNex.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewsItemTemplate : ContentView
    {
        public NewsItemTemplate()
        {
            // Builds the XAML-declared content; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
