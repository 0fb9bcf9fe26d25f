using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewsPage : ContentPage
    {
        /// <summary>
        /// Binding context comes from the XAML-declared NewsViewModel, which loads the news when
        /// it is created.
        /// </summary>
        public NewsPage()
        {
            InitializeComponent();
        }
    }
}
