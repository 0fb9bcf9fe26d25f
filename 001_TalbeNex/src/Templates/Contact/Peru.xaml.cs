/*
 * Xamarin.Forms content view whose layout comes from its XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace TalbeNex.Templates.Contact
{
    public partial class Peru : ContentView
    {
        public Peru()
        {
            // Builds the XAML-declared elements; named children are unset before this.
            InitializeComponent();
        }
    }
}
