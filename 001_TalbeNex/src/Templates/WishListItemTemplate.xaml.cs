/*
 * Defines a Xamarin.Forms content view whose layout comes from XAML markup, which construction
 * loads.
 */
using FFImageLoading.Forms;
using TalbeNex.CustomControl;
using TalbeNex.ViewModels;
using Xamarin.Forms;

namespace TalbeNex.Templates
{
    public partial class WishListItemTemplate : ContentView
    {
        public WishListItemTemplate()
        {
            // Loads the XAML layout; without this call the view has no content.
            InitializeComponent();
        }
    }
}
