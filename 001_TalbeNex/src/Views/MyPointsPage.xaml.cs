using TalbeNex.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalbeNex.Views
{
    public partial class MyPointsPage : ContentPage
    {
        public MyPointsPage()
        {
            // Loads the page's XAML markup and creates its controls; any named element from the
            // markup can be used only after this call returns.
            InitializeComponent();
        }

        private async void CollectionView_Scrolled(object sender, ItemsViewScrolledEventArgs e)
        {
        }

        private void scroll_Scrolled(object sender, ScrolledEventArgs e)
        {
        }
    }
}
