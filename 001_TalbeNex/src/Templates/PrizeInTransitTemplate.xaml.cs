/*
 * Code-behind for a reusable Xamarin.Forms view whose layout comes from XAML.
 */
using Xamarin.Forms;

namespace TalbeNex.Templates
{
    public partial class PrizeInTransitTemplate : ContentView
    {
        public PrizeInTransitTemplate()
        {
            // Builds the XAML-defined children; named elements are null before this.
            InitializeComponent();
        }
    }
}
