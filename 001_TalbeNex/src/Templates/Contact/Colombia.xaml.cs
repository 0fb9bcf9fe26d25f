/*
 * Code-behind for a XAML content view; its constructor only loads the markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalbeNex.Templates.Contact
{
    public partial class Colombia : ContentView
    {
        public Colombia()
        {
            // Without this call, the view's XAML-declared elements are never created.
            InitializeComponent();
        }
    }
}
