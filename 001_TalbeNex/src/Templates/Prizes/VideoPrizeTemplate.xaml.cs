/*
 * Code-behind for the video prize view; its constructor builds the layout from the compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalbeNex.Templates.Prizes
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VideoPrizeTemplate : ContentView
    {
        public VideoPrizeTemplate()
        {
            InitializeComponent();
        }
    }
}
