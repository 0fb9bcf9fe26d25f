using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WishListModalPage : ContentPage
    {
        /// <summary>
        /// The XAML sets a WishListModalViewModel as binding context, so callers can fill its
        /// WishList right after construction.
        /// </summary>
        public WishListModalPage()
        {
            InitializeComponent();
        }
    }
}
