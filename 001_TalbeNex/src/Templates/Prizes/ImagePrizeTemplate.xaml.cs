/*
 * Code-behind for a content view whose layout is built from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalbeNex.Templates.Prizes
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ImagePrizeTemplate : ContentView
	{
		public ImagePrizeTemplate ()
		{
			InitializeComponent ();
		}
	}
}
