/*
 * Code-behind for a Xamarin.Forms view whose content is defined in XAML.
 */
using Xamarin.Forms;

namespace TalbeNex.Templates.Contact
{
	public partial class Ecuador : ContentView
    {
        public Ecuador ()
		{
			// Builds the XAML-declared children; without this call the view stays empty.
			InitializeComponent ();
		}
	}
}
